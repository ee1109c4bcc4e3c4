using System;

/// <summary>
/// A mission as written in the mission data (MissionSO.SetInfo reads it). Enum fields hold the
/// names of Mission's enum members; goldReward is in the short number format (e.g. "1.5K").
/// </summary>
[Serializable]
public class JsonMission
{
	public string title;
	public string description;
	public string type;
	public string subType;
	public string journey;
	public string goldReward;
	public float gemsReward;
	public float ticketsReward;
}
