/*
 * A hammer upgrade that replaces the critical multiplier with its level's value from the
 * Equations.Hammer curve; its cost and "x" labels read the matching curves, and the next label
 * reads level lvl + 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CriticalMultiplier", menuName = "ScriptableObjects/Passives/Hammer/CriticalMultiplierPassive", order = 3)]
public class CriticalMultiplierPassive : Passive
{
	/// <summary>
	/// A critical hit deals the damage times this.
	/// </summary>
	public override void CriticalMultiplier(ref float multiplier)
	{
		// The multiplier is assigned, not scaled, so any value passed in is dropped.
		multiplier = Value();
	}

	public override float GetPassiveCost(int lvl)
	{
		return Equations.Hammer.CriticalMultiplierCost(lvl);
	}

	public override float Value()
	{
		return Equations.Hammer.CriticalMultiplier(lvl);
	}

	public override string GetValue()
	{
		return "x" + Value();
	}

	public override string GetNextValue()
	{
		return "x" + Equations.Hammer.CriticalMultiplier(lvl + 1);
	}
}
