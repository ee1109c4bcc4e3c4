using System;

/// <summary>
/// Data of an all-weapons mission (MissionAllWeaponSO).
/// </summary>
[Serializable]
public class JsonMissionAllWeapon : JsonMission
{
	public int weapons;
}
