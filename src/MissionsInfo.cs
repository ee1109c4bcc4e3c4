/*
 * Asset holding mission progress counters, per-entry mission totals, the next mission number and
 * phase texts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MissionsInfo", menuName = "ScriptableObjects/MissionsIfo")]
public class MissionsInfo : ScriptableObject
{
    public int completedMissions;
    public int[] totalMissions = new int[0];
    public int missionToCreate = 1;
    public string[] phaseInfo = new string[0];
}
