using System;

/// <summary>
/// Data of a repair mission (MissionRepairSO).
/// </summary>
[Serializable]
public class JsonMissionRepair : JsonMission
{
	public float timeToAchieve;
	public int weaponsAmount;
	public int hitsToRepair;
	public float speedBarMultiplier = 1f;
	public float sizeBarMultiplier = 1f;
}
