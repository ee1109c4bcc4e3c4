/*
 * Holds one mission's text, rewards, status flags and a requirements object chosen by subtype. A
 * mission is built either from a MissionSO asset, where the subtype picks which requirements class
 * is made from the matching asset subclass, or from saved MissionData, where requirements are
 * rebuilt from the stored data. Game events go into RewardUpdate, which forwards them to
 * requirements and notifies MissionsManager once they report completion. CanBeCompleted lets
 * requirements consume warehouse stock or gold. Start stamps the start time, then clears progress
 * and the accepted and ended flags.
 */
using System;
using UnityEngine;

[Serializable]
public class Mission : IMission
{
	public enum Journey { Day, Night }
	public enum Type { Primary, Secondary }
	public enum SubType { None, Weapon, Gold, Boss, War, Repair, AllWeapon }

	public string title { get; private set; }
	public string description { get; private set; }
	public bool read { get; private set; }
	public bool created { get; private set; }
	/// <summary>
	/// Derived from requirements rather than stored; false when the mission has no requirements, as
	/// with SubType.None.
	/// </summary>
	public bool completed
	{
		get
		{
			if (requirements == null)
				return false;
			return requirements.completed;
		}
		private set { }
	}
	public bool accepted { get; private set; }
	public Journey journey { get; protected set; }
	public Type type { get; protected set; }
	public SubType subType { get; protected set; }
	public bool ended { get; private set; }
	public string startedTime { get; private set; }
	public float timeToBeMade { get; private set; }
	public MissionRequirements requirements { get; protected set; }

	protected float gold_reward;
	protected float gems_reward;
	protected float tickets_reward;
	protected float gold_penalization;

	/// <summary>
	/// Phase and mission indices; -1 marks a mission whose title and description are held as text
	/// instead of being looked up.
	/// </summary>
	public int phaseMission = -1;
	public int currentMission = -1;

	public Mission(MissionSO miss, int currMiss, int phase)
	{
		phaseMission = phase;
		currentMission = currMiss;
		title = miss.title;
		description = miss.description;
		gold_reward = miss.gold;
		gems_reward = miss.gems;
		tickets_reward = miss.tickets;

		journey = miss.journey;
		type = miss.type;
		subType = miss.subType;

		// The asset is cast to the subclass matching subType; None and any unlisted subtype leave
		// requirements null. Boss and Repair also copy their time limit into timeToBeMade.
		switch (subType)
		{
			case SubType.Weapon:
				requirements = new WeaponRequirements(miss as MissionWeaponSO);
				break;
			case SubType.Boss:
				MissionBossSO bSO = miss as MissionBossSO;
				requirements = new BossRequirements(bSO.timeToAchieve, bSO.healthMultiplier);
				timeToBeMade = bSO.timeToAchieve;
				break;
			case SubType.Gold:
				MissionGoldSO gSO = miss as MissionGoldSO;
				requirements = new GoldRequirements(gSO.goldToDonate);
				break;
			case SubType.War:
				MissionWarSO wSO = miss as MissionWarSO;
				requirements = new WarRequirements(wSO.goldToDonate, wSO.weaponsAmount);
				break;
			case SubType.Repair:
				MissionRepairSO rSO = miss as MissionRepairSO;
				requirements = new RepairRequirements(rSO.timeToAchieve, rSO.weaponsAmount, rSO.hitsToRepair, rSO.speedMultiplier, rSO.sizeMultiplier);
				timeToBeMade = rSO.timeToAchieve;
				break;
			case SubType.AllWeapon:
				requirements = new AllWeaponRequirements(miss as MissionAllWeaponSO);
				break;
		}
	}

	public Mission(MissionData missData)
	{
		phaseMission = missData.phase;
		currentMission = missData.mission;
		title = missData.title;
		description = missData.description;
		// Saved text means the mission is not indexed, so both indices are cleared; this pairs
		// with MissionData, which stores text only when phase is below zero.
		if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(description))
			phaseMission = currentMission = -1;

		// Indexed missions saved without text get their title and description back from
		// MissionsManager as a two-element array.
		if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(description) && phaseMission >= 0 && currentMission >= 0)
		{
			string[] titleAndDescription = MissionsManager.Instance.GetMissionInfo(this);
			title = titleAndDescription[0];
			description = titleAndDescription[1];
		}

		gold_reward = missData.gold_reward;
		gems_reward = missData.gems_reward;
		tickets_reward = missData.tickets_reward;

		read = missData.read;
		created = missData.created;
		accepted = missData.accepted;
		ended = missData.ended;
		journey = missData.journey;
		type = missData.type;
		subType = missData.subType;
		startedTime = missData.time;
		timeToBeMade = missData.timeToBeMade;
		switch (subType)
		{
			case SubType.Weapon:
				requirements = new WeaponRequirements(missData.requirementsData);
				break;
			case SubType.Boss:
				requirements = new BossRequirements(missData.requirementsData);
				break;
			case SubType.Gold:
				requirements = new GoldRequirements(missData.requirementsData);
				break;
			case SubType.War:
				requirements = new WarRequirements(missData.requirementsData);
				break;
			case SubType.Repair:
				requirements = new RepairRequirements(missData.requirementsData);
				break;
			case SubType.AllWeapon:
				requirements = new AllWeaponRequirements(missData.requirementsData);
				break;
		}
	}

	public Mission()
	{ subType = SubType.None; }

	/// <summary>
	/// Shares the same requirements instance rather than cloning it, so progress on either mission
	/// shows on both; indices and status flags are not copied.
	/// </summary>
	public void Copy(Mission miss)
	{
		title = miss.title;
		description = miss.description;
		gold_reward = miss.gold_reward;
		gems_reward = miss.gems_reward;
		tickets_reward = miss.tickets_reward;
		journey = miss.journey;
		type = miss.type;
		subType = miss.subType;
		requirements = miss.requirements;
		timeToBeMade = miss.timeToBeMade;
	}

	/// <summary>
	/// Night missions ignore this call and keep their time and penalization.
	/// </summary>
	public void SetDay(float time, float penalization = 0)
	{
		if (journey != Journey.Day)
			return;
		gold_penalization = penalization;
		timeToBeMade = time;
	}

	public virtual float Gold()
	{
		return gold_reward;
	}

	public virtual float Gems()
	{
		return gems_reward;
	}

	public virtual float Tickets()
	{
		return tickets_reward;
	}

	/// <summary>
	/// startedTime uses the local clock in the default string format; read and created are left as
	/// they are by Reset.
	/// </summary>
	public virtual void Start()
	{
		startedTime = System.DateTime.Now.ToString();
		Reset();
	}

	public virtual void Reset()
	{
		if (requirements != null)
			requirements.Reset();
		accepted = ended = false;
	}

	public void Read()
	{
		read = true;
	}

	public void Created()
	{
		created = true;
	}

	public virtual void Ended()
	{
		ended = true;
	}

	public void Accepted()
	{
		accepted = true;
	}

	public virtual void RewardUpdate(MissionEventData me)
	{
		requirements.RewardUpdate(me);
		// Completion is checked after every event, so MissionsManager is called on each event that
		// arrives while requirements are complete.
		if (completed)
			MissionsManager.Instance.MissionCompleted(this);
	}

	public bool CanBeCompleted(Warehouse warehouse)
	{
		return requirements.CanBeCompleted(warehouse);
	}
}
