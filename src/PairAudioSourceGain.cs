/*
 * Pairs an AudioSource with the gain it was created with, so its volume can be recomputed as
 * setting × gain.
 */
using System;
using UnityEngine;

[Serializable]
public class PairAudioSourceGain
{
	[SerializeField]
	private AudioSource _aSource;

	[SerializeField]
	private float _gain;

	public AudioSource ASource
	{
		get
		{
			return _aSource;
		}
		set
		{
			_aSource = value;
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
