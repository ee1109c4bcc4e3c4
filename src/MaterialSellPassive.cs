using UnityEngine;

/// <summary>
/// The sell level of a material, shared by all materials: callers copy the material's
/// levelPassiveSell into lvl and its phase into dummyMaterial before using it.
/// </summary>
[CreateAssetMenu(fileName = "MaterialSell", menuName = "ScriptableObjects/Passives/Materials/MaterialSellPassive", order = 0)]
public class MaterialSellPassive : Passive
{
	/// <summary>
	/// A weapon's priceMultiplier becomes its price in gold.
	/// </summary>
	public override void ImproveMerchantEarnings(ref float value)
	{
		value *= Value();
	}

	public override float GetPassiveCost(int lvl)
	{
		return Equations.Merchant.SellCost(lvl, dummyMaterial);
	}

	/// <summary>
	/// Gold per unit of weapon price; evolving multiplies it.
	/// </summary>
	public override float Value()
	{
		return ValueAt(lvl);
	}

	// Plain numbers: MaterialsManager parses them back with float.Parse.
	public override string GetValue()
	{
		return Value().ToString();
	}

	public override string GetNextValue()
	{
		return ValueAt(lvl + 1).ToString();
	}

	float ValueAt(int level)
	{
		return Equations.Merchant.SellPhaseMultiplier(level, dummyMaterial) * EvolutionMultiplier();
	}
}
