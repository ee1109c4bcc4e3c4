/*
 * Mission data that fills the shared fields, then sets the AllWeapon subtype and copies a weapon
 * count.
 */
using UnityEngine;

[System.Serializable]
public class MissionAllWeaponSO : MissionSO
{
    public int weapons;

    public void SetInfo(JsonMissionAllWeapon jSMAW)
    {
        base.SetInfo(jSMAW);
        this.subType = Mission.SubType.AllWeapon;
        this.weapons = jSMAW.weapons;
    }
}
