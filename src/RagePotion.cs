using System;

/// <summary>
/// "Rage Potion" and "Tutorial Potion": drinking it fills the energy bar and starts the extasis,
/// which does not drain while the potion lasts; at the end the bar drains again as usual.
/// </summary>
public class RagePotion : Potion
{
	[NonSerialized] protected bool drunk;
	[NonSerialized] float savedEnergyLoss;

	public override void DrinkExtasisPotion(ref bool inExtasis, ref float energyLossExtasis, ref float energySmash, ref float energy, ref float maxEnergy)
	{
		Drink(ref inExtasis, ref energyLossExtasis, ref energy, maxEnergy);
	}

	// UpdatePassives calls the hooks many times: the bar is filled once per drink and the drain
	// rate is given back once the potion is no longer active.
	protected void Drink(ref bool inExtasis, ref float energyLossExtasis, ref float energy, float maxEnergy)
	{
		if (isActive)
		{
			if (!drunk)
			{
				drunk = true;
				savedEnergyLoss = energyLossExtasis;
				energy = maxEnergy;
				if (!inExtasis)
				{
					inExtasis = true;
					if (GameManager.Instance != null)
					{
						GameManager.Instance.InExtasis(true);
					}
				}
			}
			energyLossExtasis = 0;
		}
		else if (drunk)
		{
			drunk = false;
			energyLossExtasis = savedEnergyLoss;
		}
	}
}
