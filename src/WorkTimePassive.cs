/*
 * Servant passive for working hours. Its level feeds Equations.Servant to give the hours, their
 * cost and the texts shown now and at the next level.
 */
using ValdaTro;
using UnityEngine;

[CreateAssetMenu(fileName = "WorkTimePassive", menuName = "ScriptableObjects/Passives/Servant/WorkTimePassive", order = 1)]
public class WorkTimePassive : Passive
{
    public override void UpdateServantPassives(ref float workedTime, ref float goldPerSecond)
    {
        // Overwrites the hours instead of adding to them and leaves the second ref unchanged, so
        // in BlackSmith.UpdatePassives gold per hour comes from other passives.
        workedTime = Equations.Servant.WorkedTime(lvl);
    }

    public override float GetPassiveCost(int lvl)
    {
        return Equations.Servant.WorkedTimeCost(lvl);
    }

    public override float Value()
    {
        // Rounded to one decimal for display, e.g. 2.46 becomes 2.5.
        return Mathf.Round(Equations.Servant.WorkedTime(lvl) * 10f) / 10f;
    }

    public override string GetValue()
    {
        return Value() + " hours";
    }

    public override string GetNextValue()
    {
        return (Mathf.Round(Equations.Servant.WorkedTime(lvl + 1) * 10f) / 10f) + " hours";
    }
}
