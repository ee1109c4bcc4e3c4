using UnityEngine;

/// <summary>
/// The Time Vortex: each evolve raises its level (1 to 5) and doubles the hammer damage, the
/// weapons' sell value and the servant's gold of the passives linked by SetEvolution. It costs no
/// gold: EvolveController gates it by phase.
/// </summary>
[CreateAssetMenu(fileName = "Evolution", menuName = "ScriptableObjects/Passives/EvolvePassive", order = 0)]
public class EvolvePassive : Passive
{
	public override float Value()
	{
		return ValueAt(lvl);
	}

	public override string GetValue()
	{
		return "x" + Value();
	}

	public override string GetNextValue()
	{
		return "x" + ValueAt(lvl + 1);
	}

	float ValueAt(int level)
	{
		return Mathf.Pow(2f, level - 1);
	}
}
