/*
 * Gold mission data: fills the shared fields, forces the Gold subtype and stores the donation
 * amount after NumberFormat.DisadjustNumber.
 */
using UnityEngine;
using ValdaTro;

[System.Serializable]
public class MissionGoldSO : MissionSO
{
    public float goldToDonate;

    public void SetInfo(JsonMissionGold jSMG)
    {
        base.SetInfo(jSMG);
        this.subType = Mission.SubType.Gold;
        this.goldToDonate = NumberFormat.DisadjustNumber(jSMG.goldToDonate);
    }

}
