using System;

/// <summary>
/// Data of a war mission (MissionWarSO); the gold in the short number format.
/// </summary>
[Serializable]
public class JsonMissionWar : JsonMission
{
	public int weaponsAmount;
	public string goldToDonate;
}
