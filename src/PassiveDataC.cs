/*
 * Serializable save form of a passive's name, unlocked and created flags and level, built from a
 * live Passive or a PassiveData record.
 */
using System;

[Serializable]
public class PassiveDataC
{
	public string n;

	public bool u;

	public bool c;

	public int l;

	public PassiveDataC(Passive passive)
	{
		l = passive.lvl;
		u = passive.unlocked;
		n = passive.title;
		c = passive.created;
	}

	public PassiveDataC(PassiveData pd)
	{
		n = pd.name;
		u = pd.unlocked;
		c = pd.created;
		l = pd.level;
	}
}
