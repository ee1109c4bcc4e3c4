/*
 * Inspector-tuned exponential formulas for material, hammer, servant and warehouse values and
 * costs. Each EquationPhase holds a base and a growth coefficient, and the lists hold several such
 * phases.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EquationsSO", menuName = "ScriptableObjects/EquationsSO", order = 99)]
public class EquationsSO : ScriptableObject
{
    [System.Serializable]
    public class EquationPhase
    {
        public float init_base = 1f;
        public float coef = 1f;

        /// <summary>
        /// Base times coef to the power lvl, rounded to two decimals; e.g. base 2, coef 1.5, lvl 2
        /// gives 4.5.
        /// </summary>
        public float GetValue(int lvl)
        {
            return Mathf.Round(init_base * Mathf.Pow(coef, lvl) * 100f) / 100f;
        }

        /// <summary>
        /// Ignores init_base: (1 + lvl) times coef to the power lvl - 1, rounded to a whole number;
        /// e.g. coef 2, lvl 3 gives 4 × 4 = 16.
        /// </summary>
        public float GetValueLvl(int lvl)
        {
            return Mathf.Round((1 + lvl) * Mathf.Pow(coef, lvl - 1));
        }
    }

    #region Material Equations
    public List<EquationPhase> materialSellEquations = new List<EquationPhase>();
    public List<EquationPhase> materialCostEquations = new List<EquationPhase>();
    #endregion

    #region Hammer Equations
    public EquationPhase hammerDamageEquation = new EquationPhase();

    public EquationPhase hammerCritickProbabilityEquation = new EquationPhase();
    public EquationPhase hammerCritickProbabilityCostEquation = new EquationPhase();

    public EquationPhase hammerCritickMultiplierEquation = new EquationPhase();
    public EquationPhase hammerCritickMultiplierCostEquation = new EquationPhase();

    public List<EquationPhase> hammerCostEquations = new List<EquationPhase>();
    #endregion

    #region Servants Equations
    public List<EquationPhase> goldPerHourCostEquations = new List<EquationPhase>();
    public EquationPhase wrokedTimeCost = new EquationPhase();
    #endregion

    #region Warehouse Equations
    public EquationPhase warehouseCapacityCost = new EquationPhase();
    #endregion
}
