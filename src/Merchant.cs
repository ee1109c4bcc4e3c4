/*
 * Asset that only holds an array of passives.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(fileName = "Merchant", menuName = "ScriptableObjects/Merchant", order = 0)]
public class Merchant : ScriptableObject
{
    public Passive[] Passives;
}
