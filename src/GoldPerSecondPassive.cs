using ValdaTro;
using UnityEngine;

[CreateAssetMenu(fileName = "GoldPerSecondPassive", menuName = "ScriptableObjects/Passives/Servant/GoldPerSecondPassive", order = 0)]
public class GoldPerSecondPassive : Passive
{
	/// <summary>
	/// Only the gold per hour is set here; workedTime is passed through for WorkTimePassive.
	/// </summary>
	public override void UpdateServantPassives(ref float workedTime, ref float goldPerHour)
	{
		goldPerHour = Value() * 3600f;
	}

	public override float GetPassiveCost(int lvl)
	{
		return Equations.Servant.GoldPerHourCost(lvl, Phase());
	}

	/// <summary>
	/// Gold per second, at the current phase's prices; evolving multiplies it.
	/// </summary>
	public override float Value()
	{
		return ValueAt(lvl);
	}

	public override string GetValue()
	{
		return NumberFormat.AdjustNumber(Value()) + " gold/s";
	}

	public override string GetNextValue()
	{
		return NumberFormat.AdjustNumber(ValueAt(lvl + 1)) + " gold/s";
	}

	float ValueAt(int level)
	{
		return Equations.Servant.GoldPerSecond(level, Phase()) * EvolutionMultiplier();
	}
}
