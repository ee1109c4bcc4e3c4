using UnityEngine;

/// <summary>
/// An upgrade bought level by level. BlackSmith, Warehouse and Materials call every hook on every
/// passive; the hooks do nothing here, and each subclass overrides the one it drives and sets that
/// value from its level.
/// </summary>
public class Passive : ScriptableObject
{
	public string title;
	public string description;
	public Sprite icon;
	public int lvl = 1;
	public bool unlocked;
	/// <summary>
	/// Set once its card has been shown, so the card's entrance plays only the first time.
	/// </summary>
	public bool created;
	/// <summary>
	/// The phase of the material that a shared material passive computes for, set by its callers.
	/// </summary>
	public int dummyMaterial;

	// The evolution passive, set by SetEvolution; its Value multiplies the values that use
	// EvolutionMultiplier.
	Passive evolution;

	public void Created()
	{
		created = true;
	}

	/// <summary>
	/// Links this passive to the evolution (Time Vortex) passive, read live so a later evolve
	/// counts at once.
	/// </summary>
	public void SetEvolution()
	{
		evolution = GlobalManager.Instance.evolution;
	}

	protected float EvolutionMultiplier()
	{
		return evolution != null ? evolution.Value() : 1f;
	}

	protected static int Phase()
	{
		return GlobalManager.Instance != null ? GlobalManager.Instance.phase : 0;
	}

	public virtual float GetPassiveCost(int lvl)
	{
		return 0;
	}

	public virtual float Value()
	{
		return 0;
	}

	public virtual string GetValue()
	{
		return Value().ToString();
	}

	public virtual string GetNextValue()
	{
		return string.Empty;
	}

	#region Hooks
	public virtual void HammerDamage(ref float damage) { }

	public virtual void CriticalProbability(ref float probability) { }

	public virtual void CriticalMultiplier(ref float multiplier) { }

	public virtual void MasterWeaponProbability(ref float probability) { }

	public virtual void UpdateServantPassives(ref float workedTime, ref float goldPerHour) { }

	public virtual void UpdateWarehousePassives(ref int capacity) { }

	public virtual void ImproveMerchantEarnings(ref float value) { }
	#endregion
}
