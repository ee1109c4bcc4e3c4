using UnityEngine;

[CreateAssetMenu(fileName = "WarehouseCapacityPassive", menuName = "ScriptableObjects/Passives/Warehouse/WarehousePassive", order = 0)]
public class WarehousePassive : Passive
{
	/// <summary>
	/// Warehouse asks every passive, locked or not, so its level-1 capacity holds before the
	/// passive is unlocked.
	/// </summary>
	public override void UpdateWarehousePassives(ref int capacity)
	{
		capacity = Equations.Warehouse.Capacity(lvl);
	}

	public override float GetPassiveCost(int lvl)
	{
		return Equations.Warehouse.CapacityCost(lvl);
	}

	public override float Value()
	{
		return Equations.Warehouse.Capacity(lvl);
	}

	public override string GetValue()
	{
		return Value() + " weapons";
	}

	public override string GetNextValue()
	{
		return Equations.Warehouse.Capacity(lvl + 1) + " weapons";
	}
}
