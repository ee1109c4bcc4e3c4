/*
 * Serializable class with no fields and only an empty constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class SpecialMission
{
	public SpecialMission()
	{
	}
}
