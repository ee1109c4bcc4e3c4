/*
 * Repair mission data: fills the shared fields, forces the Repair subtype and copies the time
 * limit, weapon count, hits per repair and two bar multipliers.
 */
using UnityEngine;
using ValdaTro;

[System.Serializable]
public class MissionRepairSO : MissionSO
{
    public float timeToAchieve;
    public int weaponsAmount;
    public int hitsToRepair;
    public float speedMultiplier = 1f;
    public float sizeMultiplier = 1f;

    public void SetInfo(JsonMissionRepair jSMR)
    {
        base.SetInfo(jSMR);
        this.subType = Mission.SubType.Repair;
        this.timeToAchieve = jSMR.timeToAchieve;
        this.weaponsAmount = jSMR.weaponsAmount;
        this.hitsToRepair = jSMR.hitsToRepair;
        // The JSON fields speedBarMultiplier and sizeBarMultiplier are stored under shorter names.
        this.speedMultiplier = jSMR.speedBarMultiplier;
        this.sizeMultiplier = jSMR.sizeBarMultiplier;
    }
}
