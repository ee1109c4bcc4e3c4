/*
 * Asset naming a material's prefab and its weapon definitions; UpdateWeapons points each listed
 * WeaponSO back at this asset, which WeaponSO.prefabName needs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialSO", menuName = "ScriptableObjects/MaterialSO", order = 99)]
public class MaterialSO : ScriptableObject {
    public string prefabName = "Material Prefab Name";
    public List<WeaponSO> weapons = new List<WeaponSO>();

    public void UpdateWeapons()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].currentMaterial = this;
        }
    }
}
