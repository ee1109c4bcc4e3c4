/*
 * Tracks how far a mission's goal has been met, with one subclass per mission subtype sharing the
 * base completed flag, which only Completed sets and Reset clears. Progress arrives in two ways:
 * RewardUpdate reacts to a MissionEventData, and CanBeCompleted pulls weapons from a Warehouse or
 * gold from GlobalManager toward the goal, taking only what is still needed. Each subclass can be
 * built from its asset or from MissionRequirementsData, and its Reset zeroes its counters. Once
 * completed, RewardUpdate and CanBeCompleted return without consuming anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class MissionRequirements
{
	public bool completed { get; private set; }

	public MissionRequirements(MissionSO mSO)
	{
		completed = false;
	}

	public MissionRequirements(MissionRequirementsData missRequirData)
	{
		completed = missRequirData.completed;
	}

	public MissionRequirements()
	{ completed = false; }

	public virtual void RewardUpdate(MissionEventData me)
	{
	}

	public virtual bool CanBeCompleted(Warehouse warehouse)
	{
		return completed;
	}

	protected void Completed()
	{
		completed = true;
	}

	public virtual void Reset()
	{
		completed = false;
	}
}

[Serializable]
public class WeaponRequirements : MissionRequirements
{
	public int commonTotal { get; private set; }
	public int rareTotal { get; private set; }
	public int totalWeapons { get { return commonTotal + rareTotal; } }
	public int commonMade { get; private set; }
	public int rareMade { get; private set; }
	/// <summary>
	/// Setting this assigns the value to both commonMade and rareMade, so assigning 0 clears both
	/// counts; reading returns their sum.
	/// </summary>
	public int weaponsMade { get { return commonMade + rareMade; } set { commonMade = rareMade = value; } }
	public WeaponRequirements(MissionWeaponSO mwSO)
	{
		commonTotal = mwSO.commonWeapons;
		rareTotal = mwSO.rareWeapons;
		weaponsMade = 0;
	}
	public WeaponRequirements(MissionRequirementsData missRequirData) : base(missRequirData)
	{
		commonTotal = missRequirData.commonTotal;
		rareTotal = missRequirData.rareTotal;
		commonMade = missRequirData.commonMade;
		rareMade = missRequirData.rareMade;
	}

	public override void Reset()
	{
		base.Reset();
		weaponsMade = 0;
	}

	/// <summary>
	/// The event is not read; completion happens here only if the made count equals the total
	/// exactly.
	/// </summary>
	public override void RewardUpdate(MissionEventData me)
	{
		if (completed)
			return;

		if (weaponsMade == totalWeapons)
			Completed();
	}

	public override bool CanBeCompleted(Warehouse warehouse)
	{
		if (completed)
			return completed;

		// Only weapons of the last phase material are counted, split by rarity.
		Material lastMaterial = GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial();
		IEnumerable<Weapon> commonWeapons = (from Weapon w in lastMaterial.weapons where w.rarity == Weapon.Rarity.Common select w);
		IEnumerable<Weapon> rareWeapons = (from Weapon w in lastMaterial.weapons where w.rarity == Weapon.Rarity.Rare select w);

		//Calculate the amount of weapons already made and remove from the warehouse

		int amountToRemove = 0;
		int weaponsWarehouse = 0;

		//Get the amount of common weapons
		if (commonTotal > 0)
		{
			// Each type's warehouse stock is added, the excess over commonTotal is taken back out,
			// and only the accepted part is removed from the warehouse. Example: commonTotal 5,
			// commonMade 3, stock 4 gives 7, excess 2, commonMade 5 and 2 removed; a later type
			// with stock 3 then removes 0.
			foreach (Weapon w in commonWeapons)
			{
				weaponsWarehouse = warehouse.GetWeaponValue(w.type);
				commonMade += weaponsWarehouse;
				amountToRemove = commonMade > commonTotal ? (commonMade - commonTotal) : 0;
				commonMade -= amountToRemove;
				warehouse.RemoveWeapons(weaponsWarehouse - amountToRemove, w.type);
			}
		}

		//Get the amount of rare weapons
		if (rareTotal > 0)
		{
			// Same capping as for common weapons, against rareTotal.
			foreach (Weapon w in rareWeapons)
			{
				weaponsWarehouse = warehouse.GetWeaponValue(w.type);
				rareMade += weaponsWarehouse;
				amountToRemove = rareMade > rareTotal ? (rareMade - rareTotal) : 0;
				rareMade -= amountToRemove;
				warehouse.RemoveWeapons(weaponsWarehouse - amountToRemove, w.type);
			}
		}

		// Both rarities must reach their totals; a zero total counts as met.
		if (commonMade >= commonTotal && rareMade >= rareTotal)
			Completed();

		return completed;
	}
}

[Serializable]
public class AllWeaponRequirements : MissionRequirements
{
	public int totalWeapons { get; private set; }
	public int weaponsMade { get; private set; }

	public AllWeaponRequirements(MissionAllWeaponSO mAWSO) : base(mAWSO)
	{
		weaponsMade = 0;
		totalWeapons = mAWSO.weapons;
	}
	public AllWeaponRequirements(MissionRequirementsData missRequirData) : base(missRequirData)
	{
		totalWeapons = missRequirData.totalWeapons;
		weaponsMade = missRequirData.weaponsMade;
	}

	public override void Reset()
	{
		base.Reset();
		weaponsMade = 0;
	}

	public override void RewardUpdate(MissionEventData me)
	{
		if (completed)
			return;

		if (weaponsMade == totalWeapons)
			Completed();
	}

	public override bool CanBeCompleted(Warehouse warehouse)
	{
		if (completed)
			return completed;

		Material lastMaterial = GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial();
		// Unlocked weapons of the last phase material count, whatever their rarity.
		IEnumerable<Weapon> allWeapons = (from Weapon w in lastMaterial.weapons where w.unlocked select w);

		foreach (var w in allWeapons)
		{
			int weaponsWarehouse = warehouse.GetWeaponValue(w.type);
			if (weaponsWarehouse > 0)
			{
				// Takes the smaller of the stock and what is still missing. Example: totalWeapons
				// 10, weaponsMade 7, stock 5 donates 3, reaches 10 and stops the loop.
				int mustDonate = weaponsWarehouse > (totalWeapons - weaponsMade) ? (totalWeapons - weaponsMade) : weaponsWarehouse;
				weaponsMade += mustDonate;
				warehouse.RemoveWeapons(mustDonate, w.type);
				if (weaponsMade >= totalWeapons)
					break;
			}
		}

		if (weaponsMade >= totalWeapons)
			Completed();

		return completed;
	}
}

[Serializable]
public class GoldRequirements : MissionRequirements
{
	public float goldToDonate { get; private set; }
	public float goldEarned { get; private set; }
	public GoldRequirements(float gold)
	{
		goldToDonate = gold;
		goldEarned = 0;
	}
	public GoldRequirements(MissionRequirementsData missRequirData) : base(missRequirData)
	{
		goldToDonate = missRequirData.goldToDonate;
		goldEarned = missRequirData.goldEarned;
	}

	public override void Reset()
	{
		base.Reset();
		goldEarned = 0;
	}

	public override void RewardUpdate(MissionEventData me)
	{
		if (completed)
			return;
		// Event gold accumulates and is capped at the target on completion, so goldEarned never
		// exceeds goldToDonate once finished.
		goldEarned += me.gold;
		if (goldEarned >= goldToDonate)
		{
			goldEarned = goldToDonate;
			Completed();
		}
	}

	public override bool CanBeCompleted(Warehouse warehouse)
	{
		if (completed)
			return completed;

		// Takes the player's gold up to the remaining amount and removes it from GlobalManager
		// even when it falls short. Example: target 100, earned 30, player holding 200 gives 70
		// and completes; holding 50 gives 50 and leaves earned at 80.
		float goldToMake = GlobalManager.Instance.gold;
		if (goldToMake > (goldToDonate - goldEarned))
			goldToMake = goldToDonate - goldEarned;

		goldEarned += goldToMake;
		GlobalManager.Instance.RemoveGold(goldToMake);

		if (goldEarned >= goldToDonate)
			Completed();

		return completed;
	}
}

/// <summary>
/// Needs both gold and weapons donated; with no RewardUpdate override, events do nothing and
/// progress comes only through CanBeCompleted.
/// </summary>
[Serializable]
public class WarRequirements : MissionRequirements
{
	public float goldToDonate { get; private set; }
	public float goldDonated { get; private set; }
	public int weaponsToDonate { get; private set; }
	public int weaponsDonated { get; private set; }
	public WarRequirements(float gold, int weapons)
	{
		goldToDonate = gold;
		weaponsToDonate = weapons;
		goldDonated = 0;
		weaponsDonated = 0;
	}
	public WarRequirements(MissionRequirementsData missRequirData) : base(missRequirData)
	{
		goldToDonate = missRequirData.goldToDonate;
		goldDonated = missRequirData.goldDonated;
		weaponsToDonate = missRequirData.weaponsToDonate;
		weaponsDonated = missRequirData.weaponsDonated;
	}

	public override void Reset()
	{
		base.Reset();
		goldDonated = 0;
		weaponsDonated = 0;
	}

	public override bool CanBeCompleted(Warehouse warehouse)
	{
		if (completed)
			return completed;

		// Gold is donated first, capped at what remains, and kept even if weapons fall short, so a
		// later call asks only for the rest.
		float goldToMake = GlobalManager.Instance.gold;
		if (goldToMake > (goldToDonate - goldDonated))
			goldToMake = goldToDonate - goldDonated;

		goldDonated += goldToMake;
		GlobalManager.Instance.RemoveGold(goldToMake);

		Material lastMaterial = GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial();
		IEnumerable<Weapon> allWeapons = (from Weapon w in lastMaterial.weapons where w.unlocked select w);

		foreach (var w in allWeapons)
		{
			int weaponsWarehouse = warehouse.GetWeaponValue(w.type);
			if (weaponsWarehouse > 0)
			{
				// Weapons are capped the same way as in AllWeaponRequirements, against what is
				// still to donate.
				int mustDonate = weaponsWarehouse > (weaponsToDonate - weaponsDonated) ? (weaponsToDonate - weaponsDonated) : weaponsWarehouse;
				weaponsDonated += mustDonate;
				warehouse.RemoveWeapons(mustDonate, w.type);
				if (weaponsDonated >= weaponsToDonate)
					break;
			}
		}

		if (goldDonated >= goldToDonate && weaponsDonated >= weaponsToDonate)
			Completed();

		return completed;
	}
}

[Serializable]
public class BossRequirements : MissionRequirements
{
	public float timeToBeMade { get; private set; }
	public float timeAchieved { get; private set; }
	public float healthMultiplier { get; private set; }
	public BossRequirements(float time, float healthMultiplier)
	{
		timeToBeMade = time;
		this.healthMultiplier = healthMultiplier;
		timeAchieved = 0;
	}
	public BossRequirements(MissionRequirementsData missRequirData) : base(missRequirData)
	{
		timeToBeMade = missRequirData.timeToBeMade;
		timeAchieved = missRequirData.timeAchieved;
		healthMultiplier = missRequirData.healthMultiplier;
	}

	public override void Reset()
	{
		base.Reset();
		timeAchieved = 0;
	}

	public override void RewardUpdate(MissionEventData me)
	{
		if (completed)
			return;

		// Only events whose materialType is one past their phase count; the latest such event's
		// time is recorded, and completion needs it to be within timeToBeMade.
		if (me.materialType == me.phase + 1)
		{
			timeAchieved = me.timePassed;
			if (me.timePassed <= timeToBeMade)
				Completed();
		}
	}
}

[Serializable]
public class RepairRequirements : MissionRequirements
{
	public float timeToBeMade { get; private set; }
	public float timeAchieved { get; private set; }
	public int weaponsToRepair { get; private set; }
	public int weaponsRepaired { get; private set; }
	public int hitsToRepair { get; private set; }
	public int currentHits { get; private set; }
	public float speedBarMultiplier { get; private set; }
	public float sizeBarMultiplier { get; private set; }
	public RepairRequirements(float time, int amountWeapons, int hitsToRepair, float speedMultiplier, float sizeMultiplier)
	{
		timeToBeMade = time;
		timeAchieved = 0;
		weaponsToRepair = amountWeapons;
		weaponsRepaired = 0;
		this.hitsToRepair = hitsToRepair;
		// Starts at half the hit target with integer division, so 5 hits gives 2.
		currentHits = hitsToRepair / 2;
		speedBarMultiplier = speedMultiplier;
		sizeBarMultiplier = sizeMultiplier;
	}
	public RepairRequirements(MissionRequirementsData missRequirData) : base(missRequirData)
	{
		timeToBeMade = missRequirData.timeToBeMade;
		timeAchieved = missRequirData.timeAchieved;
		weaponsToRepair = missRequirData.weaponsToRepair;
		weaponsRepaired = missRequirData.weaponsRepaired;
		hitsToRepair = missRequirData.hitsToRepair;
		speedBarMultiplier = missRequirData.speedBarMultiplier;
		sizeBarMultiplier = missRequirData.sizeBarMultiplier;
	}

	public override void Reset()
	{
		base.Reset();
		timeAchieved = 0;
		weaponsRepaired = 0;
		currentHits = 0;
	}

	public override void RewardUpdate(MissionEventData me)
	{
		if (completed)
			return;

		timeAchieved = me.timePassed;
		// Each event counts one repaired weapon. Example: 3 to repair within 60: a third event at
		// 50 completes; at 70 it does not, and a fourth event at 55 would.
		weaponsRepaired++;
		if (weaponsRepaired >= weaponsToRepair && me.timePassed <= timeToBeMade)
			Completed();
	}
}
