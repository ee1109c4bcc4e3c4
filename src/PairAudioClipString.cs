/*
 * Inspector-editable entry linking a lookup key to candidate clips and a gain; AudioManager
 * matches the key exactly, picks a random clip and multiplies its volume by the gain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PairAudioClipString
{
	[SerializeField]
	private string _stringKey;

	[SerializeField]
	private float _gain;

	[SerializeField]
	private List<AudioClip> _audioClips = new List<AudioClip>();

	public List<AudioClip> AudioClips
	{
		get
		{
			return _audioClips;
		}
		set
		{
			_audioClips = value;
		}
	}

	public string StringKey
	{
		get
		{
			return _stringKey;
		}
		set
		{
			_stringKey = value;
		}
	}

	public float Gain
	{
		get
		{
			return _gain;
		}
		set
		{
			_gain = value;
		}
	}
}
