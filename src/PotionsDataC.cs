/*
 * Serializable save form of a potion's name, remaining time and active, unlocked and created
 * flags, copied field for field from a live Potion or a PotionsData record.
 */
using System;

[Serializable]
public class PotionsDataC
{
	public string n;

	public float rt;

	public bool a;

	public bool u;

	public bool c;

	public PotionsDataC(Potion pot)
	{
		n = pot.potionName;
		rt = pot.remainingTime;
		a = pot.isActive;
		u = pot.isUnlocked;
		c = pot.created;
	}

	public PotionsDataC(PotionsData pd)
	{
		n = pd.potionName;
		rt = pd.remainingTime;
		a = pd.isActive;
		u = pd.isUnlocked;
		c = pd.created;
	}
}
