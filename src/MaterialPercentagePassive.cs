using UnityEngine;

/// <summary>
/// A material's percentage bonus on earnings: 1% for each level past the first. Callers copy the
/// material's levelPassivePercentage into lvl.
/// </summary>
[CreateAssetMenu(fileName = "MaterialPercentage", menuName = "ScriptableObjects/Passives/Materials/MaterialPercentagePassive", order = 1)]
public class MaterialPercentagePassive : Passive
{
	public override void ImproveMerchantEarnings(ref float value)
	{
		value += value * Value() / 100f;
	}

	public override float Value()
	{
		return lvl - 1;
	}

	public override string GetValue()
	{
		return Value() + "%";
	}

	public override string GetNextValue()
	{
		return lvl + "%";
	}
}
