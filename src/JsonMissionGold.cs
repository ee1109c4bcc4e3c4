using System;

/// <summary>
/// Data of a gold donation mission (MissionGoldSO); the gold in the short number format.
/// </summary>
[Serializable]
public class JsonMissionGold : JsonMission
{
	public string goldToDonate;
}
