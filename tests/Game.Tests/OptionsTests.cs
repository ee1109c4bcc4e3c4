/*
 * Checks the audio and options behaviour. Slider volumes are applied to the music and looping
 * sources and survive a reboot on the same save folder. The cloud hint follows internet
 * reachability, a melody ducks the music and then restores it, and notifications are scheduled and
 * cancelled around pause and resume. Music is the AudioManager's own AudioSource and FireLoop is
 * its first looping source. OpenOptions loads the panel and returns its controller. Tests that
 * change EngineHost globals put them back in finally blocks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OptionsTests
{
	static AudioSource Music()
	{
		return AudioManager.Instance.GetComponent<AudioSource>();
	}

	static AudioSource FireLoop()
	{
		return AudioManager.Instance.sourcesLoop[0].ASource;
	}

	static OptionsController OpenOptions(Player.Commands player)
	{
		player.Execute("call ObjectDummyLoader.LoadSceneObject OptionsPanel");
		return World.Find<OptionsController>();
	}

	[Fact]
	public void VolumesAreAppliedSavedAndComeBack()
	{
		string save = World.NewSaveFolder();
		Player.Commands player = World.Boot(save);
		Assert.Equal("MusicClassic", Music().clip.name);
		Assert.True(Music().isPlaying);

		OptionsController options = OpenOptions(player);
		// The PlayerID text ends right after its label, with no ID shown.
		Assert.Contains(player.Texts(), t => t.EndsWith("Settings/PlayerID: Player ID: "));
		Assert.False(options.cloudConnection.enabled);
		options.musicSlider.value = 0f;
		// SetMusicSlider reads the slider's value, so the value is set first. A volume of 0 stops
		// the music rather than only muting it.
		player.Execute("call OptionsController.SetMusicSlider");
		Assert.False(Music().isPlaying);
		options.musicSlider.value = 0.5f;
		player.Execute("call OptionsController.SetMusicSlider");
		options.soundSlider.value = 0f;
		player.Execute("call OptionsController.SetSoundSlider");

		// Raising the volume to 0.5 starts the music again.
		Assert.True(Music().isPlaying);
		Assert.Equal(0.5f, Music().volume);
		// A sound volume of 0 mutes the fire loop.
		Assert.Equal(0f, FireLoop().volume);
		int sounds = EngineHost.FindAll<AudioSource>().Count;
		AudioManager.Instance.Play("AddGold");
		// With sound at 0, playing a one-shot sound creates no new AudioSource.
		Assert.Equal(sounds, EngineHost.FindAll<AudioSource>().Count);
		Assert.Empty(EngineHost.Exceptions);
		EngineHost.Quit();

		player = World.Boot(save);
		// After the reboot both the sources and the sliders show the saved values.
		Assert.Equal(0.5f, Music().volume);
		Assert.Equal(0f, FireLoop().volume);
		options = OpenOptions(player);
		Assert.Equal(0.5f, options.musicSlider.value);
		Assert.Equal(0f, options.soundSlider.value);

		// ResetGame returns to the menu but keeps the saved music volume.
		player.Execute("call OptionsController.ResetGame");
		player.Execute("wait 3");
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Assert.True(Music().isPlaying);
		Assert.Equal(0.5f, AudioManager.Instance.musicVolume);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CloudHintShowsWhenNotSignedIn()
	{
		Player.Commands player = World.Boot();
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		try
		{
			// With no reachability the cloud hint is enabled. The finally block restores LAN
			// reachability for later tests.
			Assert.True(OpenOptions(player).cloudConnection.enabled);
		}
		finally
		{
			EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void MelodyLowersTheMusicAndRestoresIt()
	{
		Player.Commands player = World.Boot();
		AudioManager.Instance.Play("Evolve", false, true);
		// The true third argument ducks the music to 0.2, compared to 3 decimal places. After 3 s
		// the volume is back at the stored 1.
		Assert.Equal(0.2f, Music().volume, 3);
		player.Execute("wait 3");
		Assert.Equal(1f, AudioManager.Instance.musicVolume);
		Assert.Equal(1f, Music().volume);

		AudioManager.Instance.SetMusicVolume(0f);
		AudioManager.Instance.Play("Evolve", false, true);
		player.Execute("wait 3");
		Assert.Equal(0f, AudioManager.Instance.musicVolume);
		// When the stored volume is 0, the end of the melody does not restart the music.
		Assert.False(Music().isPlaying);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void NotificationsScheduledOnPauseOnceRegisteredAndCancelledOnResume()
	{
		Player.Commands player = World.Boot();
		List<string> log = new List<string>();
		// Every log line is kept, whatever its type.
		EngineHost.LogHandler = (type, text) => log.Add(text);
		try
		{
			player.Execute("pause");
			// While the tutorial is still running, a pause schedules nothing.
			Assert.DoesNotContain(log, l => l.StartsWith("LocalNotification"));

			player.Execute("call TutorialManager.EndTutorial");
			player.Execute("resume");
			// The log is cleared so that only the next pause is checked.
			log.Clear();
			player.Execute("pause");
			Assert.Contains(log, l => l.StartsWith("LocalNotification: would show #1 ") && l.Contains("Job done!"));
			// 86400 and 172800 are one and two days in seconds.
			Assert.Contains(log, l => l.StartsWith("LocalNotification: would show #2 ") && l.EndsWith("after 86400"));
			Assert.Contains(log, l => l.StartsWith("LocalNotification: would show #3 ") && l.EndsWith("after 172800"));
			log.Clear();
			player.Execute("resume");
			// The last two characters of each cancel line give the ids, which must come in the
			// order #1, #2, #3.
			Assert.Equal(new[] { "#1", "#2", "#3" }, log.FindAll(l => l.StartsWith("LocalNotification: would cancel")).ConvertAll(l => l.Substring(l.Length - 2)));

			log.Clear();
			player.Execute("call GameManager.QuitApplication");
			Assert.Contains(log, l => l.StartsWith("LocalNotification: would show #1 "));
			// Quitting schedules #1 again and raises QuitRequested instead of exiting the host.
			Assert.True(EngineHost.QuitRequested);
		}
		finally
		{
			EngineHost.LogHandler = null;
		}
	}
}
