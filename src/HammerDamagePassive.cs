/*
 * A hammer upgrade that sets the damage from the Damage curve at its level, times the evolution
 * multiplier. Its cost comes from the current phase's cost curve.
 */
using ValdaTro;
using UnityEngine;

[CreateAssetMenu(fileName = "HammerDamage", menuName = "ScriptableObjects/Passives/Hammer/HammerDamagePassive", order = 1)]
public class HammerDamagePassive : Passive
{
	public override void HammerDamage(ref float damage)
	{
		damage = Value();
	}

	public override float GetPassiveCost(int lvl)
	{
		return Equations.Hammer.DamageCost(lvl, Phase());
	}

	public override float Value()
	{
		return ValueAt(lvl);
	}

	public override string GetValue()
	{
		return NumberFormat.AdjustNumber(Value());
	}

	public override string GetNextValue()
	{
		return NumberFormat.AdjustNumber(ValueAt(lvl + 1));
	}

	// Evolving multiplies the damage.
	float ValueAt(int level)
	{
		// If the curve gives 2 and there have been two evolves (level 3, so 2^(3-1) = 4), the
		// damage is 8. Without SetEvolution the multiplier is 1.
		return Equations.Hammer.Damage(level) * EvolutionMultiplier();
	}
}
