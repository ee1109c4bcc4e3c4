/*
 * Holds the serializable save state: currency, timers, settings, progress flags and per-item
 * records. Nested data classes hold the material, weapon, passive, potion, reward, stats, shop and
 * skin records. LoadData copies runtime Materials, Passive and Potion objects into plain arrays of
 * those records so the whole graph can be serialized. Field initializers and constructors supply
 * the defaults for a new save.
 */
using System;
using UnityEngine;

[Serializable]
public class GameData
{

    /// <summary>
    /// Arrays given empty initial values stay non-null in a fresh save; materials,
    /// specialMaterials, blacksmithPassives and potions stay null until LoadData runs.
    /// </summary>
    public Mission[] missions = new Mission[0];
    public InfoData infoData = new InfoData();
    public ShopData shopData = new ShopData();
    public Warehouse.WeaponsCount weaponsCount = new Warehouse.WeaponsCount();
    public SkinsData skinsData = new SkinsData();
    public DailyRewardData dailyReward = new DailyRewardData();

    /// <summary>
    /// Defaults for a new save: mission 1, full music and sound volume, evolution level 1, and
    /// firstTime set.
    /// </summary>
    public int numMission = 1;
    public float gold;
    public float gems;
    public float tickets;
    public float tokens;

    public long closedTime;
    public long videoTime;
    public long timerMission;
    public int currentMission;
    public int freeGemsTime;
    public long dayMissionBuy;

    public float musicVolume = 1;
    public float soundVolume = 1;

    public int evolutionLvl = 1;

    public bool firstTime = true;

    public MaterialsData[] materials;
    public MaterialsData[] specialMaterials;

    public PassiveData[] blacksmithPassives;

    public MissionData[] missionsData = new MissionData[0];

    public int phase;

    /// <summary>
    /// Same meaning as in CollectionManager: a value below zero refers to a special material's
    /// phase.
    /// </summary>
    public int materialSelected;

    public int tutorialPhase;

    public PotionsData[] potions;

    public bool registered;

    public bool alert;

    public bool alert2;

    public bool rated;

    public bool firstCloudLogin;

    public bool playOffline;

    public bool followedOnTwitter;

    /// <summary>
    /// Replaces the four record arrays with fresh ones sized to the runtime collections, one record
    /// per source item in the same order. Calling it again discards the previous records.
    /// </summary>
    public void LoadData(Materials materialsInfo, Passive[] bsPas, Potion[] potionsInfo)
    {
        this.materials = new MaterialsData[materialsInfo.materials.Count];
        for(int i = 0; i < materialsInfo.materials.Count; i++)
        {
            this.materials[i] = new MaterialsData(materialsInfo.materials[i]);
        }

        this.specialMaterials = new MaterialsData[materialsInfo.specialMaterials.Count];
        for(int i = 0; i < materialsInfo.specialMaterials.Count; i++)
        {
            specialMaterials[i] = new MaterialsData(materialsInfo.specialMaterials[i]);
        }

        this.blacksmithPassives = new PassiveData[bsPas.Length];
        for(int i = 0; i < bsPas.Length; i++)
        {
            blacksmithPassives[i] = new PassiveData(bsPas[i]);
        }

        this.potions = new PotionsData[potionsInfo.Length];
        for(int i = 0; i < potionsInfo.Length; i++)
        {
            potions[i] = new PotionsData(potionsInfo[i]);
        }
    }
}

[Serializable]
public class PassiveData
{
    public string name;

    public bool unlocked;
    public bool created;

    public int level;

    /// <summary>
    /// A passive is stored by its title and level plus its unlocked and created flags.
    /// </summary>
    public PassiveData(Passive passive)
    {
        this.level = passive.lvl;
        this.unlocked = passive.unlocked;
        this.name = passive.title;
        this.created = passive.created;
    }
}

[Serializable]
public class MaterialsData
{
    public int phase;

    public WeaponsData[] weaponData;

    public int passiveSellLevel;
    public int passivePercentageLevel;

    public int weaponsToUnlock;

    public bool created;

    public bool specialUnlocked;

    /// <summary>
    /// Weapons are stored in the same order as material.weapons and are identified by their type
    /// rather than by name.
    /// </summary>
    public MaterialsData(Material material)
    {
        this.phase = material.phase;
        this.weaponData = new WeaponsData[material.weapons.Count];
        for(int i = 0; i < material.weapons.Count; i++)
        {
            weaponData[i] = new WeaponsData(material.weapons[i]);
        }

        this.passivePercentageLevel = material.levelPassivePercentage;
        this.passiveSellLevel = material.levelPassiveSell;
        this.weaponsToUnlock = material.weaponsWithoutUnlock;
        this.created = material.created;

        // specialUnlocked is copied only for special materials and stays false for standard ones.
        if(material.isSpecial)
        {
            SpecialMaterial specialMat = material as SpecialMaterial;
            this.specialUnlocked = specialMat.specialUnlocked;
        }
    }

    [Serializable]
    public class WeaponsData
    {
        public Weapon.Type weaponType;

        public bool unlocked;
        public bool created;

        public WeaponsData(Weapon weapon)
        {
            this.weaponType = weapon.type;
            this.unlocked = weapon.unlocked;
            this.created = weapon.created;
        }
    }
}

[Serializable]
public class PotionsData
{
    public string potionName;

    public float remainingTime;

    public bool isActive;
    public bool isUnlocked;
    public bool created;

    public PotionsData(Potion pot)
    {
        this.potionName = pot.potionName;
        this.remainingTime = pot.remainingTime;
        this.isActive = pot.isActive;
        this.isUnlocked = pot.isUnlocked;
        this.created = pot.created;
    }
}

[Serializable]
public class DailyRewardData
{
    /// <summary>
    /// Time of the last claimed reward, kept as a tick count in a long.
    /// </summary>
    public long lastRewardTicks;

    public DailyReward.RewardType[] rewards = new DailyReward.RewardType[0];
}

//Clase que contiene informacion personal del jugador
[Serializable]
public class InfoData
{
    public int legendaryWeapons;
    public int materialToMaxLvl;
    public int hammerLvl;
    public int weaponsForged;
    public int sharesDone;
    public int weaponsUnlock;
    public int fame;

    public string[] achievements = new string[0];

    /// <summary>
    /// A new save starts with 10 remaining videos.
    /// </summary>
    public int videosRemaining = 10;
}

[Serializable]
public class ShopData
{
    public bool proVersion;
    public bool semiProVersion;
    public bool starterPack;
    public bool mythicPack;
}

//Clase que contiene informacion de los skins
[Serializable]
public class SkinsData
{
    public string[] playerSkinsBought;
    public string[] backgroundSkinsBought;

    public string playerSkin;
    public string backgroundSkin;

    /// <summary>
    /// A new save owns the classic player skins and the classic background, and has them equipped.
    /// </summary>
    public SkinsData()
    {
        this.playerSkinsBought = new string[]{"Classic","Classic Vala"};
        this.backgroundSkinsBought = new string[]{"Classic"};

        this.playerSkin = "Classic";
        this.backgroundSkin = "Classic";
    }
}
