/*
 * Serializable record of four purchase flags, copied from ShopData or left false in a new
 * instance.
 */
using System;

[Serializable]
public class ShopDataC
{
	public bool pv;

	public bool spv;

	public bool sp;

	public bool mp;

	public ShopDataC()
	{
	}

	public ShopDataC(ShopData sd)
	{
		pv = sd.proVersion;
		spv = sd.semiProVersion;
		sp = sd.starterPack;
		mp = sd.mythicPack;
	}
}
