/*
 * Serializable save form of player statistics, achievements and remaining videos. The InfoData
 * constructor copies each value and shares the achievements array, and a new record starts vr at
 * 10.
 */
using System;

[Serializable]
public class InfoDataC
{
	public int lw;

	public int mml;

	public int hl;

	public int wf;

	public int sd;

	public int wu;

	public string[] a = new string[0];

	public int f;

	public int vr = 10;

	public InfoDataC()
	{
	}

	public InfoDataC(InfoData id)
	{
		lw = id.legendaryWeapons;
		mml = id.materialToMaxLvl;
		hl = id.hammerLvl;
		wf = id.weaponsForged;
		sd = id.sharesDone;
		wu = id.weaponsUnlock;
		a = id.achievements;
		f = id.fame;
		vr = id.videosRemaining;
	}
}
