/*
 * Boss mission data: fills the shared fields, then forces the Boss subtype and Day journey and
 * copies the time limit and health multiplier.
 */
using UnityEngine;
using ValdaTro;

[System.Serializable]
public class MissionBossSO : MissionSO
{
    public float timeToAchieve;
    public float healthMultiplier = 1f;

    public void SetInfo(JsonMissionBoss jSMB)
    {
        base.SetInfo(jSMB);
        this.subType = Mission.SubType.Boss;
        this.journey = Mission.Journey.Day;
        this.timeToAchieve = jSMB.timeToAchieve;
        this.healthMultiplier = jSMB.healthMultiplier;
    }

}
