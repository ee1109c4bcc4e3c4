/*
 * Runtime weapon entry with sale multiplier and unlock, master and creation flags. Name, prefab,
 * rarity and type come from its WeaponSO, with defaults of empty strings, Common and Sword when
 * none is set.
 */
using ValdaTro;
using System;
using UnityEngine;

[Serializable]
public class Weapon
{
    public enum Rarity { Common, Rare, Legendary }
    public enum Type { Sword, Axe, Bow, Shield, Mace, Spear, Dagger, Crosier, Staff, Scythe, Special, Glaive }
    public float priceMultiplier;
    public bool unlocked = false;
    [HideInInspector]
    public bool masterWeapon = false;
    public bool created;

    public WeaponSO weaponSO;

    public string name
    {
        get
        {
            if (weaponSO == null)
            {
                return string.Empty;
            }
            return weaponSO.weaponName;
        }
    }

    public string prefabName
    {
        get
        {
            if (weaponSO == null)
            {
                return string.Empty;
            }
            return weaponSO.prefabName;
        }
    }

    /// <summary>
    /// A weapon without a definition counts as Common, so Materials.ResetPassives always relocks
    /// it.
    /// </summary>
    public Rarity rarity
    {
        get
        {
            if (weaponSO == null)
            {
                return Rarity.Common;
            }

            return weaponSO.rarity;
        }
    }

    public Type type
    {
        get
        {
            if (weaponSO == null)
            {
                return Type.Sword;
            }

            return weaponSO.type;
        }
    }
}
