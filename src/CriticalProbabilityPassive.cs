/*
 * A hammer upgrade that sets the critical chance, in percent, from its level's Equations.Hammer
 * curve; its cost and "%" labels read the same curves, and the next label reads level lvl + 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CriticalProbability", menuName = "ScriptableObjects/Passives/Hammer/CriticalProbabilityPassive", order = 2)]
public class CriticalProbabilityPassive : Passive
{
	/// <summary>
	/// In percent: BlackSmith rolls 0 to 100 against it.
	/// </summary>
	public override void CriticalProbability(ref float probability)
	{
		// The chance is assigned, not added to. CriticalPotion treats any value that differs from
		// the one it last left as a new base, so its bonus survives this reset.
		probability = Value();
	}

	public override float GetPassiveCost(int lvl)
	{
		return Equations.Hammer.CriticalProbabilityCost(lvl);
	}

	public override float Value()
	{
		return Equations.Hammer.CriticalProbability(lvl);
	}

	public override string GetValue()
	{
		return Value() + "%";
	}

	public override string GetNextValue()
	{
		return Equations.Hammer.CriticalProbability(lvl + 1) + "%";
	}
}
