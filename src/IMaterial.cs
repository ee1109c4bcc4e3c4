/*
 * Runtime state of a material that reads its display name, prefab name and weapon definitions from
 * an optional MaterialSO asset. It falls back to a placeholder name or an empty string when no
 * asset is set.
 */
using System.Collections.Generic;
using System;
using UnityEngine;



[Serializable]
public class IMaterial
{
    public float timeToWait;
    public bool isCompleted;
    public List<Weapon> weapons;
    public int weaponsWithoutUnlock;
    public List<SpawnProbability> weaponsProbabilities;

    public MaterialSO materialSO;

    public string materialName
    {
        get
        {
            return materialSO == null ? "No material added" : materialSO.name;
        }
    }

    public string prefabName
    {
        get
        {
            if (materialSO == null)
            {
                return string.Empty;
            }
            return materialSO.prefabName;
        }
    }

    public void UpdateWeapons()
    {
        for(int i = 0; i < weapons.Count; i++)
        {
            // Weapons are matched to the asset's definitions by position, so when materialSO is
            // set its weapons list needs at least as many entries as this one.
            weapons[i].weaponSO = materialSO != null && materialSO.weapons != null && materialSO.weapons[i] != null ? materialSO.weapons[i] : null;
        }
    }
}
