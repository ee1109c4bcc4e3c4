/*
 * Flat serializable copy of any MissionRequirements: it has a field for every counter of every
 * subclass, and the constructor fills only those of the runtime type, leaving the rest at zero or
 * false.
 */
using System;

[Serializable]
public class MissionRequirementsData
{
	public bool completed;
	public int commonTotal;
	public int rareTotal;
	public int commonMade;
	public int rareMade;
	public int totalWeapons;
	public int weaponsMade;
	public float goldToDonate;
	public float goldEarned;
	public float goldDonated;
	public int weaponsToDonate;
	public int weaponsDonated;
	public float timeToBeMade;
	public float timeAchieved;
	public float healthMultiplier;
	public int weaponsToRepair;
	public int weaponsRepaired;
	public int hitsToRepair;
	public float speedBarMultiplier;
	public float sizeBarMultiplier;

	public MissionRequirementsData(MissionRequirements r)
	{
		// completed is copied for every type, including a plain MissionRequirements that matches
		// none of the branches.
		completed = r.completed;
		// The checks test the concrete type in turn; same-named fields are shared, so Gold and War
		// both use goldToDonate, and Boss and Repair both use timeToBeMade and timeAchieved.
		if (r is WeaponRequirements)
		{
			WeaponRequirements _r = r as WeaponRequirements;
			commonTotal = _r.commonTotal;
			rareTotal = _r.rareTotal;
			commonMade = _r.commonMade;
			rareMade = _r.rareMade;
		}
		else if (r is AllWeaponRequirements)
		{
			AllWeaponRequirements _r = r as AllWeaponRequirements;
			totalWeapons = _r.totalWeapons;
			weaponsMade = _r.weaponsMade;
		}
		else if (r is GoldRequirements)
		{
			GoldRequirements _r = r as GoldRequirements;
			goldToDonate = _r.goldToDonate;
			goldEarned = _r.goldEarned;
		}
		else if (r is WarRequirements)
		{
			WarRequirements _r = r as WarRequirements;
			goldToDonate = _r.goldToDonate;
			goldDonated = _r.goldDonated;
			weaponsToDonate = _r.weaponsToDonate;
			weaponsDonated = _r.weaponsDonated;
		}
		else if (r is BossRequirements)
		{
			BossRequirements _r = r as BossRequirements;
			timeToBeMade = _r.timeToBeMade;
			timeAchieved = _r.timeAchieved;
			healthMultiplier = _r.healthMultiplier;
		}
		else if (r is RepairRequirements)
		{
			RepairRequirements _r = r as RepairRequirements;
			timeToBeMade = _r.timeToBeMade;
			timeAchieved = _r.timeAchieved;
			weaponsToRepair = _r.weaponsToRepair;
			weaponsRepaired = _r.weaponsRepaired;
			hitsToRepair = _r.hitsToRepair;
			speedBarMultiplier = _r.speedBarMultiplier;
			sizeBarMultiplier = _r.sizeBarMultiplier;
		}
	}
}
