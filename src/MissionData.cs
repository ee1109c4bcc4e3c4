/*
 * Serializable snapshot of a Mission, filled from its getters and flattened requirements, that
 * Mission's MissionData constructor reads back.
 */
using System;

[Serializable]
public class MissionData
{
	public string title;
	public string description;
	public float gold_reward;
	public float gems_reward;
	public float tickets_reward;
	public bool read;
	public bool created;
	public bool accepted;
	public bool ended;
	public Mission.Journey journey;
	public Mission.Type type;
	public Mission.SubType subType;
	public long startedTime;
	public string time;
	public float timeToBeMade;
	public MissionRequirementsData requirementsData;


	public int phase = -1;
	public int mission = -1;

	public MissionData(Mission m)
	{
		phase = m.phaseMission;
		mission = m.currentMission;
		// Indexed missions, with phase 0 or above, save empty text so that loading looks it up
		// again by index.
		title = phase < 0 ? m.title : string.Empty;
		description = phase < 0 ? m.description : string.Empty;
		gold_reward = m.Gold();
		gems_reward = m.Gems();
		tickets_reward = m.Tickets();
		read = m.read;
		created = m.created;
		accepted = m.accepted;
		ended = m.ended;
		journey = m.journey;
		type = m.type;
		subType = m.subType;
		time = m.startedTime;
		timeToBeMade = m.timeToBeMade;
		requirementsData = new MissionRequirementsData(m.requirements);
	}
}
