/*
 * Holds the regular and special materials with two shared sell passives, and works out weapon sale
 * values, the selected material and progress resets. The two passives are single shared objects,
 * so each value method first writes the chosen material's levels into them and then applies them
 * to the weapon's priceMultiplier. GetSelectedMaterial reads GlobalManager's selection, and
 * InEvent checks the special materials' date windows.
 */
using ValdaTro;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Materials", menuName = "ScriptableObjects/Materials", order = 0)]
public class Materials : ScriptableObject
{
    public List<Material> materials;
    public List<SpecialMaterial> specialMaterials;

    public Passive passiveSell;
    public Passive passivePercentage;


    public float GetGoldRadomWeaponValue()
    {
        // Always prices the first weapon of the first regular material.
        Material mat = materials[0];
        passiveSell.lvl = mat.levelPassiveSell;
        passivePercentage.lvl = mat.levelPassivePercentage;
        Weapon wep = mat.weapons[0];
        float value = wep.priceMultiplier;

        passiveSell.ImproveMerchantEarnings(ref value);
        passivePercentage.ImproveMerchantEarnings(ref value);

        return value;
    }

    public float GetGoldWeaponValue(Material m, Weapon w)
    {
        passiveSell.lvl = m.levelPassiveSell;
        passiveSell.dummyMaterial = m.phase;
        passivePercentage.lvl = m.levelPassivePercentage;
        float value = w.priceMultiplier;
        passiveSell.ImproveMerchantEarnings(ref value);

        // The potion is found by its runtime type name and only counts while it is active and the
        // warehouse isn't.
        var p = GlobalManager.Instance.potions.list.Find(x => x.GetType().ToString() == "SellEarningsPotion");
        if (p != null && p.isActive && !GameManager.Instance.warehouse.active)
        {
            p.ImproveMerchantEarnings(ref value);
        }
        
        
        return value;
    }

    public Material GetSelectedMaterial()
    {
        var id = GlobalManager.Instance.materialSelected;
        Material m;
        if (id >= 0)
        {
            // A selection of zero or more searches regular materials by phase and a negative one
            // searches special materials; with no match the result is null.
            m = materials.Find(x => x.phase == id);
        }
        else
        {
            m = specialMaterials.Find(x => x.phase == id);
        }

        return m;
    }

    public Material GetLastPhaseMaterial()
    {
        // The global phase is used as a list index, so the entries must sit in phase order
        // starting at zero.
        return materials[GlobalManager.Instance.phase];
    }

    public void ResetPassives(bool inEvolve = false)
    {
        foreach (Material m in materials)
        {
            m.levelPassivePercentage = 1;
            m.levelPassiveSell = 1;
            m.isCompleted = false;
            m.weaponsWithoutUnlock = 0;
            m.created = false;
            m.toSee = false;
            foreach (Weapon w in m.weapons)
            {
                // A weapon stays unlocked and created only if it is Legendary and already
                // unlocked; every other weapon is relocked.
                if (w.rarity != Weapon.Rarity.Legendary || !w.unlocked)
                {
                    w.unlocked = false;
                    w.created = false;
                }
            }
        }
        // An evolve leaves special materials untouched.
        if (!inEvolve)
        {
            foreach (SpecialMaterial sm in specialMaterials)
            {
                sm.levelPassivePercentage = 1;
                sm.levelPassiveSell = 1;
                sm.isCompleted = false;
                sm.weaponsWithoutUnlock = 0;
                sm.created = false;
                sm.toSee = false;
                sm.specialUnlocked = false;
                foreach (Weapon w in sm.weapons)
                {
                    if (w.rarity != Weapon.Rarity.Legendary || !w.unlocked)
                    {
                        w.unlocked = false;
                        w.created = false;
                    }
                }
            }
        }

    }

    public bool InEvent()
    {

        // True as soon as any special material's date window is open.
        foreach(SpecialMaterial m in specialMaterials)
        {
            if (m.dateLimits.HasDiscount)
            {
                return true;
            }
        }

        return false;
    }
}
