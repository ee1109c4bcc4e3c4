/*
 * War mission data: fills the shared fields, forces the War subtype, copies the weapon count and
 * converts the donation with NumberFormat.DisadjustNumber.
 */
using UnityEngine;
using ValdaTro;

[System.Serializable]
public class MissionWarSO : MissionSO
{
    public int weaponsAmount;
    public float goldToDonate;

    public void SetInfo(JsonMissionWar jSMW)
    {
        base.SetInfo(jSMW);
        this.subType = Mission.SubType.War;
        this.weaponsAmount = jSMW.weaponsAmount;
        this.goldToDonate = NumberFormat.DisadjustNumber(jSMW.goldToDonate);
    }

}
