/*
 * Adds to a material its unlock phase, health values, passive levels and progress flags, along
 * with derived checks used elsewhere.
 */
using ValdaTro;
using System;
using UnityEngine;

[Serializable]
public class Material : IMaterial
{
    public int phase = 0;
    public float health;
    public float healthPerWeapon;
    public float healthRecover;
    public bool created;
    public bool toSee;
    public int levelPassiveSell;
    public int levelPassivePercentage;

    public bool unlocked
    {
        get
        {
            // Unlocked once the global phase reaches this material's phase.
            return phase <= GlobalManager.Instance.phase;
        }
    }

    public bool isSpecial
    {
        get
        {
            return this is SpecialMaterial;
        }
    }

    public int unlockedWeapons
    {
        get
        {
            var total = 0;
            foreach(var w in weapons)
            {
                if (w.unlocked)
                    total++;
            }

            return total;
        }
    }

    public float specialSellPassiveCost
    {
        get
        {
            float[] costArray = { 25, 75, 150, 200, 250, 400, 600, 800, 1000, 1250 };
            // Levels 1 to 10 map onto this table, e.g. level 3 costs 150; any other level falls
            // outside it.
            return costArray[this.levelPassiveSell - 1];
        }
    }
}
