using System;

/// <summary>
/// Data of a weapons mission (MissionWeaponSO).
/// </summary>
[Serializable]
public class JsonMissionWeapon : JsonMission
{
	public int commonWeapons;
	public int rareWeapons;
}
