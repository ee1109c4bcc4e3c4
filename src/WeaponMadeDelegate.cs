/// <summary>
/// GameManager.missionEvent: a forge, repair or other mission step, sent to the running mission.
/// </summary>
public delegate void WeaponMadeDelegate(MissionEventData ev);
