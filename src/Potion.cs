using UnityEngine;

/// <summary>
/// A potion bought with gems: active for its duration, then recharged. The effect hooks do
/// nothing here; BlackSmith.UpdatePassives and Materials call them on the potions being drunk.
/// </summary>
public class Potion : ScriptableObject
{
	public string potionName;
	public string description;
	public Sprite icon;
	public int priceGems;
	public float duration;
	public float remainingTime;
	public bool isActive;
	public bool isUnlocked;
	public bool created;

	// Set once the potion card has played its first appearance.
	public void Created()
	{
		created = true;
	}

	public virtual void Use()
	{
		isActive = true;
		remainingTime = duration;
	}

	// Ends the effect; PotionTimer then removes the potion from the blacksmith and recharges it.
	public virtual void EffectFinished()
	{
		isActive = false;
		remainingTime = 0;
	}

	// Ready to be bought again, with its full duration.
	public virtual void Recharge()
	{
		isActive = false;
		remainingTime = duration;
	}

	public virtual void CriticalProbability(ref float criticalProbability)
	{
	}

	public virtual void DrinkExtasisPotion(ref bool inExtasis, ref float energyLossExtasis, ref float energySmash, ref float energy, ref float maxEnergy)
	{
	}

	public virtual void DrinkSuperExtasisPotion(ref bool inExtasis, ref float energyLossExtasis, ref float extasisHPS, ref float energy, ref float maxEnergy)
	{
	}

	public virtual void ImproveMerchantEarnings(ref float value)
	{
	}
}
