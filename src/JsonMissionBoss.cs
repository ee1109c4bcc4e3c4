using System;

/// <summary>
/// Data of a boss mission (MissionBossSO).
/// </summary>
[Serializable]
public class JsonMissionBoss : JsonMission
{
	public float timeToAchieve;
	public float healthMultiplier = 1f;
}
