using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's curves, read from the EquationsSO asset (Resources/EquationsSO). A list holds one
/// curve per phase; a phase past its end uses the last curve.
/// </summary>
public static class Equations
{
	static EquationsSO data;

	static EquationsSO Data
	{
		get
		{
			if (data == null)
			{
				data = Resources.Load<EquationsSO>("EquationsSO");
				// Without the asset every curve is the default one (base 1, coef 1).
				if (data == null)
					data = ScriptableObject.CreateInstance<EquationsSO>();
			}
			return data;
		}
	}

	static EquationsSO.EquationPhase InPhase(List<EquationsSO.EquationPhase> list, int phase)
	{
		if (list.Count == 0)
			return new EquationsSO.EquationPhase();
		return list[Mathf.Clamp(phase, 0, list.Count - 1)];
	}

	public static class Merchant
	{
		/// <summary>
		/// What one unit of weapon price is worth for the phase's material at its sell level; a
		/// weapon sells for this times its priceMultiplier.
		/// </summary>
		public static float SellPhaseMultiplier(int levelPassiveSell, int phase)
		{
			return InPhase(Data.materialSellEquations, phase).GetValue(levelPassiveSell);
		}

		public static float SellCost(int levelPassiveSell, int phase)
		{
			return InPhase(Data.materialCostEquations, phase).GetValue(levelPassiveSell);
		}
	}

	public static class Hammer
	{
		/// <summary>
		/// Whole damage points: (lvl + 1) * coef^(lvl - 1), so 2 at level 1.
		/// </summary>
		public static float Damage(int lvl)
		{
			return Data.hammerDamageEquation.GetValueLvl(lvl);
		}

		public static float DamageCost(int lvl, int phase)
		{
			return InPhase(Data.hammerCostEquations, phase).GetValue(lvl);
		}

		/// <summary>
		/// In percent, as BlackSmith rolls it.
		/// </summary>
		public static float CriticalProbability(int lvl)
		{
			return Data.hammerCritickProbabilityEquation.GetValue(lvl);
		}

		public static float CriticalProbabilityCost(int lvl)
		{
			return Data.hammerCritickProbabilityCostEquation.GetValue(lvl);
		}

		public static float CriticalMultiplier(int lvl)
		{
			return Data.hammerCritickMultiplierEquation.GetValue(lvl);
		}

		public static float CriticalMultiplierCost(int lvl)
		{
			return Data.hammerCritickMultiplierCostEquation.GetValue(lvl);
		}
	}

	public static class Servant
	{
		/// <summary>
		/// Hours the servant keeps earning while the game is closed: 2 at level 1, 5% more each
		/// level (the asset holds only its cost).
		/// </summary>
		public static float WorkedTime(int lvl)
		{
			return Mathf.Round(2f * Mathf.Pow(1.05f, lvl - 1) * 100f) / 100f;
		}

		public static float WorkedTimeCost(int lvl)
		{
			return Data.wrokedTimeCost.GetValue(lvl);
		}

		/// <summary>
		/// Gold per second: each level sells one weapon of the phase's base price every 10 seconds
		/// (the asset holds only its cost).
		/// </summary>
		public static float GoldPerSecond(int lvl, int phase)
		{
			return Mathf.Round(lvl * Merchant.SellPhaseMultiplier(1, phase) * 10f) / 100f;
		}

		public static float GoldPerHourCost(int lvl, int phase)
		{
			return InPhase(Data.goldPerHourCostEquations, phase).GetValue(lvl);
		}
	}

	public static class Warehouse
	{
		/// <summary>
		/// Weapons the warehouse holds: 10 at level 1 and 5 more each level (the asset holds only
		/// its cost).
		/// </summary>
		public static int Capacity(int lvl)
		{
			return 5 * (lvl + 1);
		}

		public static float CapacityCost(int lvl)
		{
			return Data.warehouseCapacityCost.GetValue(lvl);
		}
	}
}
