/*
 * Serializable weapon definition with rarity, type, display name and owning material.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponSO
{
    public MaterialSO currentMaterial;
    public Weapon.Rarity rarity;
    public Weapon.Type type;
    public string weaponName = "Weapon Name";

    public string prefabName
    {
        get
        {
            // Example: material prefab "Iron" with type Axe gives "Iron/Iron_Axe"; currentMaterial
            // must be set, which MaterialSO.UpdateWeapons does.
            return currentMaterial.prefabName + "/" + currentMaterial.prefabName + "_" + type.ToString();
        }
    }
}
