/*
 * Material with its own unlock flag, a Discount date window and a texts asset.
 */
using UnityEngine;

[System.Serializable]
public class SpecialMaterial : Material
{
    public bool specialUnlocked;
    public Discount dateLimits;

    public SpecialMaterialTexts texts;
}
