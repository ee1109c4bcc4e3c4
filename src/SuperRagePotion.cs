using System;

/// <summary>
/// "Super Rage Potion": the rage of RagePotion with the extasis hits per second multiplied while
/// it lasts.
/// </summary>
public class SuperRagePotion : RagePotion
{
	public float hpsMultiplier = 2f;

	[NonSerialized] float savedHPS;

	// Its effect goes through the super hook only.
	public override void DrinkExtasisPotion(ref bool inExtasis, ref float energyLossExtasis, ref float energySmash, ref float energy, ref float maxEnergy)
	{
	}

	public override void DrinkSuperExtasisPotion(ref bool inExtasis, ref float energyLossExtasis, ref float extasisHPS, ref float energy, ref float maxEnergy)
	{
		bool wasDrunk = drunk;
		Drink(ref inExtasis, ref energyLossExtasis, ref energy, maxEnergy);
		if (drunk && !wasDrunk)
		{
			savedHPS = extasisHPS;
			extasisHPS *= hpsMultiplier;
		}
		else if (!drunk && wasDrunk)
		{
			extasisHPS = savedHPS;
		}
	}
}
