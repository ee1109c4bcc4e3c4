/*
 * Weapon mission data: fills the shared fields, forces the Weapon subtype and copies the required
 * common and rare weapon counts.
 */
using UnityEngine;
using ValdaTro;

[System.Serializable]
public class MissionWeaponSO : MissionSO
{
    public int commonWeapons;
    public int rareWeapons;

    public void SetInfo(JsonMissionWeapon jSMW)
    {
        base.SetInfo(jSMW);
        this.subType = Mission.SubType.Weapon;
        this.commonWeapons = jSMW.commonWeapons;
        this.rareWeapons = jSMW.rareWeapons;
    }
}
