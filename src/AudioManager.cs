/*
 * Plays sound effects and music from named clip lists. Play and PlayMusic look up a
 * PairAudioClipString by exact key, pick one of its clips at random and hand it, with the current
 * volume and the entry's gain, to CreateSoundSource or CreateMusicSource. Each effect gets a new
 * object spawned from audioSourcePrefab, and looping ones are also kept in sourcesLoop so
 * SetSoundVolume can rescale and restart them. Music uses one AudioSource added to this object,
 * which SetMusicVolume sets at once or fades through MusicGoToValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later AudioManager objects destroy themselves, so this points at the
	/// surviving copy.
	/// </summary>
	public static AudioManager Instance { get; private set; }

	public float musicVolume;

	public float soundVolume;

	public GameObject audioSourcePrefab;

	public List<PairAudioClipString> audioClips;

	/// <summary>
	/// Looping effects created by CreateSoundSource, kept with their gain so SetSoundVolume can
	/// recompute each volume as soundVolume × gain.
	/// </summary>
	public List<PairAudioSourceGain> sourcesLoop;

	private AudioSource fireAudioSource;

	private GameObject _currentAudioSource;

	[HideInInspector]
	public string currentMusic;

	public bool audioOn = true;

	private PairAudioSourceGain musicAudioSourceGain = new PairAudioSourceGain();

	public static string extasis = "Extasis";

	public static string hello = "Hello";

	public static string cof = "Cof";

	public static string potion = "Potion";

	public static string gema = "Gema";

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			Debug.Log("Instanciado AudioManager");
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}

	private void Start()
	{
		// The fire loop is created even at zero sound volume, because Play lets loops through; it
		// stays silent but registered until SetSoundVolume starts it.
		Play("Fire", loop: true);
	}

	public void Play(string clip, bool loop = false, bool isMelody = false)
	{
		// One-shots are dropped when soundVolume is 0 or below; loops always pass.
		if (!(soundVolume <= 0f) || loop)
		{
			if (!string.IsNullOrEmpty(clip) && audioClips != null)
			{
				PairAudioClipString pairAudioClipString = audioClips.Find((PairAudioClipString x) => string.Equals(x.StringKey, clip, System.StringComparison.Ordinal));
				if (pairAudioClipString == null || pairAudioClipString.AudioClips == null || pairAudioClipString.AudioClips.Count == 0)
				{
					return;
				}
				// Random.Range with int bounds excludes the upper bound, so with three clips the
				// index is 0, 1 or 2.
				CreateSoundSource(pairAudioClipString.AudioClips[Random.Range(0, pairAudioClipString.AudioClips.Count)], soundVolume, loop, isMelody, pairAudioClipString.Gain);
			}
		}
	}

	public void PlayMusic(string clip, bool loop = false)
	{
		PairAudioClipString pairAudioClipString = audioClips.Find((PairAudioClipString x) => string.Equals(x.StringKey, clip, System.StringComparison.Ordinal));
		if (pairAudioClipString != null && pairAudioClipString.AudioClips != null && pairAudioClipString.AudioClips.Count != 0)
		{
			CreateMusicSource(pairAudioClipString.AudioClips[Random.Range(0, pairAudioClipString.AudioClips.Count)], musicVolume, loop, pairAudioClipString.Gain);
		}
	}

	public void StopMusic()
	{
		if (musicAudioSourceGain.ASource != null)
		{
			musicAudioSourceGain.ASource.Stop();
		}
	}

	/// <summary>
	/// Music reuses a single AudioSource on this object; the gain is stored with each track, so
	/// later volume changes use the current track's gain.
	/// </summary>
	private void CreateMusicSource(AudioClip audioClip, float volume = 1f, bool loop = false, float gain = 1f)
	{
		if (musicAudioSourceGain.ASource == null)
		{
			gameObject.AddComponent<AudioSource>();
			musicAudioSourceGain.ASource = GetComponent<AudioSource>();
		}
		musicAudioSourceGain.Gain = gain;
		musicAudioSourceGain.ASource.clip = audioClip;
		musicAudioSourceGain.ASource.volume = volume * gain;
		musicAudioSourceGain.ASource.loop = loop;
		if (musicVolume > 0f)
		{
			musicAudioSourceGain.ASource.Play();
		}
	}

	private void CreateSoundSource(AudioClip audioClip, float volume = 1f, bool loop = false, bool isMelody = false, float gain = 1f)
	{
		_currentAudioSource = Object.Instantiate(audioSourcePrefab, transform.position, Quaternion.identity);
		PairAudioSourceGain pairAudioSourceGain = new PairAudioSourceGain();
		pairAudioSourceGain.ASource = _currentAudioSource.GetComponent<AudioSource>();
		pairAudioSourceGain.ASource.clip = audioClip;
		pairAudioSourceGain.ASource.volume = volume * gain;
		pairAudioSourceGain.ASource.loop = loop;
		pairAudioSourceGain.Gain = gain;
		// MelodyPlayed is only called while music is not muted.
		if (isMelody && musicVolume != 0f)
		{
			_currentAudioSource.GetComponent<AudioElement>().MelodyPlayed();
		}
		if (!loop)
		{
			pairAudioSourceGain.ASource.Play();
		}
		else
		{
			pairAudioSourceGain.ASource.GetComponent<AudioElement>().enabled = false;
			sourcesLoop.Add(pairAudioSourceGain);
			if (volume > 0f)
			{
				pairAudioSourceGain.ASource.Play();
			}
		}
	}

	public void SetMusicVolume(float value, bool isProgressive = false)
	{
		// Music stopped by an earlier zero setting is restarted first; a zero target stops it at
		// once, even before a fade runs.
		if (musicVolume == 0f)
		{
			musicAudioSourceGain.ASource.Play();
		}
		if (value == 0f)
		{
			musicAudioSourceGain.ASource.Stop();
		}
		if (!isProgressive)
		{
			musicVolume = value;
			if (musicAudioSourceGain != null)
			{
				musicAudioSourceGain.ASource.volume = musicVolume * musicAudioSourceGain.Gain;
			}
		}
		else if (isProgressive)
		{
			StartCoroutine(MusicGoToValue(value));
		}
	}

	private IEnumerator MusicGoToValue(float value)
	{
		// Steps of 0.05 every 0.1 s of real time, so timeScale has no effect; going from 0.2 to
		// 1.0 takes about 16 steps, roughly 1.6 s. The last step can overshoot, so the value is
		// set exactly after the loop.
		if (musicVolume < value)
		{
			while (musicVolume < value)
			{
				musicVolume += 0.05f;
				if (musicAudioSourceGain != null)
				{
					musicAudioSourceGain.ASource.volume = musicVolume * musicAudioSourceGain.Gain;
				}
				yield return new WaitForSecondsRealtime(0.1f);
			}
		}
		else
		{
			while (musicVolume > value)
			{
				musicVolume -= 0.05f;
				if (musicAudioSourceGain != null)
				{
					musicAudioSourceGain.ASource.volume = musicVolume * musicAudioSourceGain.Gain;
				}
				yield return new WaitForSecondsRealtime(0.1f);
			}
		}
		musicVolume = value;
		if (musicAudioSourceGain != null)
		{
			musicAudioSourceGain.ASource.volume = musicVolume * musicAudioSourceGain.Gain;
		}
	}

	public void SetSoundVolume(float value)
	{
		soundVolume = value;
		foreach (PairAudioSourceGain item in sourcesLoop)
		{
			if (item != null)
			{
				// A loop created at zero volume was never started, so it is started here once the
				// volume becomes non-zero.
				if (item.ASource.volume == 0f && soundVolume != 0f)
				{
					item.ASource.Play();
				}
				item.ASource.volume = soundVolume * item.Gain;
			}
		}
	}
}
