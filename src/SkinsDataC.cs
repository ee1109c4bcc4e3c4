/*
 * Serializable record of owned and selected player and background skins; a new instance owns and
 * selects only the default Classic skins.
 */
using System;

[Serializable]
public class SkinsDataC
{
	public string[] psb;

	public string[] bsb;

	public string ps;

	public string bs;

	public SkinsDataC()
	{
		psb = new string[2] { "Classic", "Classic Vala" };
		bsb = new string[1] { "Classic" };
		ps = "Classic";
		bs = "Classic";
	}

	public SkinsDataC(SkinsData sd)
	{
		psb = sd.playerSkinsBought;
		bsb = sd.backgroundSkinsBought;
		ps = sd.playerSkin;
		bs = sd.backgroundSkin;
	}
}
