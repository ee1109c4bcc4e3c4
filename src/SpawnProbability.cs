/*
 * Serializable per-rarity record holding an initial probability, a final probability and a count
 * in materialsToFinalProbability.
 */
using UnityEngine;
using ValdaTro;
using System;

[System.Serializable]
public class SpawnProbability
{
    
    public Weapon.Rarity rarity;
    public int initialProbability;
    public int materialsToFinalProbability;
    public int finalProbability;

}
