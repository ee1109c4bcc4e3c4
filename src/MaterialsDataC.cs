/*
 * Serializable save form of one material: its phase, passive levels, unlock counter, special flag
 * and weapon entries. One constructor reads a live Material and keeps only unlocked weapons; the
 * other copies a MaterialsData record with every weapon entry.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MaterialsDataC
{
	[Serializable]
	public class WeaponsDataC
	{
		/// <summary>
		/// WeaponsDataC keeps a weapon's type and unlocked flag.
		/// </summary>
		public Weapon.Type wt;

		public bool u;

		public WeaponsDataC(Weapon weapon)
		{
			wt = weapon.type;
			u = weapon.unlocked;
		}

		public WeaponsDataC(MaterialsData.WeaponsData wd)
		{
			wt = wd.weaponType;
			u = wd.unlocked;
		}
	}

	public int p;

	public WeaponsDataC[] wd;

	public int psl;

	public int ppl;

	public int wu;

	public bool su;

	public MaterialsDataC(Material material)
	{
		p = material.phase;
		List<WeaponsDataC> unlockedWeapons = new List<WeaponsDataC>();
		foreach (Weapon weapon in material.weapons)
		{
			if (weapon.unlocked)
			{
				unlockedWeapons.Add(new WeaponsDataC(weapon));
			}
		}
		wd = unlockedWeapons.ToArray();
		// Both constructors set psl from the sell level and ppl from the percentage level.
		ppl = material.levelPassivePercentage;
		psl = material.levelPassiveSell;
		wu = material.weaponsWithoutUnlock;
		// su stays false for non-special materials.
		if (material.isSpecial)
		{
			// Throws a NullReferenceException if isSpecial is set on something that is not a
			// SpecialMaterial.
			SpecialMaterial specialMaterial = material as SpecialMaterial;
			su = specialMaterial.specialUnlocked;
		}
	}

	public MaterialsDataC(MaterialsData md)
	{
		p = md.phase;
		wd = new WeaponsDataC[md.weaponData.Length];
		for (int i = 0; i < md.weaponData.Length; i++)
		{
			wd[i] = new WeaponsDataC(md.weaponData[i]);
		}
		psl = md.passiveSellLevel;
		ppl = md.passivePercentageLevel;
		wu = md.weaponsToUnlock;
		su = md.specialUnlocked;
	}
}
