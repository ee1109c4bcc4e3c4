/*
 * Serializable save record holding currencies, mission progress, material, passive and potion
 * state, settings and nested shop, reward, info and skin records. LoadLastVersion fills the fields
 * from a GameData object, converting nested arrays and records into their serializable forms.
 * LoadData rebuilds only the materials, special materials, passives and potions lists from live
 * game objects.
 */
using System;

[Serializable]
public class GameDataC
{
	public float gold;

	public float gems;

	public float tickets;

	public float tokens;

	public int cM;

	public int fGT;

	/// <summary>
	/// Defaults give a new instance no null members except materials, sMaterials, bPassives and
	/// potions, which have no initializer.
	/// </summary>
	public string cT = string.Empty;

	public string vT = string.Empty;

	public Mission[] missions = new Mission[0];

	public string tM = string.Empty;

	public int nM = 1;

	public string dMB = string.Empty;

	public MaterialsDataC[] materials;

	public MaterialsDataC[] sMaterials;

	public PassiveDataC[] bPassives;

	public int phase;

	public int materialSelected;

	public int tP;

	public PotionsDataC[] potions;

	public bool registered;

	public bool ft = true;

	public bool r;

	public bool po;

	public Warehouse.WeaponsCount weaponsCount = new Warehouse.WeaponsCount();

	public float mV = 1f;

	public float sV = 1f;

	public int eLvl = 1;

	public ShopDataC shopData = new ShopDataC();

	public DailyRewardDataC dailyReward = new DailyRewardDataC();

	public InfoDataC infoData = new InfoDataC();

	public SkinsDataC skinsData = new SkinsDataC();

	public bool fOT;

	public MissionData[] missionsData = new MissionData[0];

	public void LoadLastVersion(GameData gd)
	{
		gold = gd.gold;
		gems = gd.gems;
		tickets = gd.tickets;
		tokens = gd.tokens;
		// cT, vT, tM and dMB are cleared, not taken from gd.
		cT = string.Empty;
		vT = string.Empty;
		// The missions and missionsData arrays are assigned, not cloned, so this record shares
		// them with gd.
		missions = gd.missions;
		tM = string.Empty;
		cM = gd.currentMission;
		nM = gd.numMission;
		fGT = gd.freeGemsTime;
		dMB = string.Empty;
		// Each nested array is rebuilt element by element with the matching converting
		// constructor; a null source array throws on its Length.
		materials = new MaterialsDataC[gd.materials.Length];
		for (int i = 0; i < gd.materials.Length; i++)
		{
			materials[i] = new MaterialsDataC(gd.materials[i]);
		}
		sMaterials = new MaterialsDataC[gd.specialMaterials.Length];
		for (int j = 0; j < gd.specialMaterials.Length; j++)
		{
			sMaterials[j] = new MaterialsDataC(gd.specialMaterials[j]);
		}
		bPassives = new PassiveDataC[gd.blacksmithPassives.Length];
		for (int k = 0; k < gd.blacksmithPassives.Length; k++)
		{
			bPassives[k] = new PassiveDataC(gd.blacksmithPassives[k]);
		}
		potions = new PotionsDataC[gd.potions.Length];
		for (int l = 0; l < gd.potions.Length; l++)
		{
			potions[l] = new PotionsDataC(gd.potions[l]);
		}
		phase = gd.phase;
		materialSelected = gd.materialSelected;
		ft = gd.firstTime;
		tP = gd.tutorialPhase;
		weaponsCount = gd.weaponsCount;
		mV = gd.musicVolume;
		sV = gd.soundVolume;
		registered = gd.registered;
		eLvl = gd.evolutionLvl;
		shopData = new ShopDataC(gd.shopData);
		dailyReward = new DailyRewardDataC(gd.dailyReward);
		infoData = new InfoDataC(gd.infoData);
		skinsData = new SkinsDataC(gd.skinsData);
		r = gd.rated;
		fOT = gd.followedOnTwitter;
		missionsData = gd.missionsData;
		po = gd.playOffline;
	}

	/// <summary>
	/// Unlike LoadLastVersion, only the four lists change. All materials and special materials are
	/// kept, but only unlocked passives and potions are kept, so locked ones are left out of the
	/// save.
	/// </summary>
	public void LoadData(Materials materialsInfo, Passive[] bsPas, Potion[] potionsInfo)
	{
		System.Collections.Generic.List<MaterialsDataC> materialsList = new System.Collections.Generic.List<MaterialsDataC>();
		foreach (Material material in materialsInfo.materials)
		{
			materialsList.Add(new MaterialsDataC(material));
		}
		materials = materialsList.ToArray();
		System.Collections.Generic.List<MaterialsDataC> specialMaterialsList = new System.Collections.Generic.List<MaterialsDataC>();
		foreach (SpecialMaterial specialMaterial in materialsInfo.specialMaterials)
		{
			specialMaterialsList.Add(new MaterialsDataC(specialMaterial));
		}
		sMaterials = specialMaterialsList.ToArray();
		System.Collections.Generic.List<PassiveDataC> passivesList = new System.Collections.Generic.List<PassiveDataC>();
		foreach (Passive passive in bsPas)
		{
			if (passive.unlocked)
			{
				passivesList.Add(new PassiveDataC(passive));
			}
		}
		bPassives = passivesList.ToArray();
		System.Collections.Generic.List<PotionsDataC> potionsList = new System.Collections.Generic.List<PotionsDataC>();
		foreach (Potion potion in potionsInfo)
		{
			if (potion.isUnlocked)
			{
				potionsList.Add(new PotionsDataC(potion));
			}
		}
		potions = potionsList.ToArray();
	}
}
