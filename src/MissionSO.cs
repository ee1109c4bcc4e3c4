/*
 * Base mission data filled from a JSON mission: title, description, type, subtype, journey and
 * gold, gem and ticket rewards. Each subclass calls this first and then overwrites the subtype
 * with its own fixed value.
 */
using ValdaTro;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class MissionSO : ScriptableObject
{
    public Mission.Type type;
    public Mission.SubType subType;
    public Mission.Journey journey;

    public float gold;
    public float gems;
    public float tickets;

    public string title = string.Empty;
    public string description = string.Empty;

    protected void SetInfo(JsonMission jSM)
    {
        this.title = jSM.title;
        // Enum.Parse is case-sensitive and throws ArgumentException when the string isn't a member
        // name.
        this.type = (Mission.Type)Enum.Parse(typeof(Mission.Type), jSM.type);
        this.subType = (Mission.SubType)Enum.Parse(typeof(Mission.SubType), jSM.subType);
        this.journey = (Mission.Journey)Enum.Parse(typeof(Mission.Journey), jSM.journey);
        this.description = jSM.description;
        // Only the gold reward passes through NumberFormat.DisadjustNumber; gems and tickets are
        // copied as they are.
        this.gold = NumberFormat.DisadjustNumber(jSM.goldReward);
        this.gems = jSM.gemsReward;
        this.tickets = jSM.ticketsReward;
    }

}
