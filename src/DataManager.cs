/*
 * Keeps the player's save record (gameData) in a singleton ScriptableObject and exposes typed
 * accessors over its short-named fields. It also runs the static load/save pipeline that stores
 * JSON per type under the type's name. On save, SaveAllUserData fires onSaveUserData, whose
 * subscribers call SaveUserData to write PlayerPrefs and queue the JSON; it then stamps a local
 * time record and, when logged in, sends the queue to the server in batches of ten. On load,
 * LoadAllUserData compares the server's newest update with that local stamp to set
 * hasServerPriority, then fires onLoadUserData so subscribers pull their data through
 * LoadUserData<T> while the server values are still held. Start must run before any load or save,
 * because it subscribes LoadData and SaveData and creates an empty gameData. Saving stays off
 * after Awake until canSave is set.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using UnityEngine.Networking;

using VelbetixServer;

/// <summary>
/// The three serialized assets below are handed to gameData.LoadData when a loaded record has no
/// blacksmith passives, and materialsInfo is also what ResetMaterials clears.
/// </summary>
[CreateAssetMenuAttribute(fileName = "DataManager", menuName = "ScriptableObjects/Managers/DataManager")]
public class DataManager : SingletonScriptableObject<DataManager> {
    /// <summary>
    /// The new modifier hides an inherited member named OnAction; the three static events below use
    /// this parameterless signature.
    /// </summary>
    public new delegate void OnAction();

    /// <summary>
    /// onSaveUserData is fired only by SaveAllUserData, onLoadUserData only by LoadAllUserData, and
    /// onLoadTitleData only by LoadAllTitleData; being static, subscriptions are shared by every
    /// caller.
    /// </summary>
    public static OnAction onSaveUserData, onLoadUserData, onLoadTitleData;
    /// <summary>
    /// Chooses the source in LoadUserData: true reads the server map, false reads PlayerPrefs;
    /// LoadAllUserData sets it before each onLoadUserData call.
    /// </summary>
    private static bool hasServerPriority = true;
    /// <summary>
    /// Server user values keyed by type name; filled and then cleared inside the GetUserData
    /// success callback, so they are only visible to LoadUserData calls made synchronously from
    /// onLoadUserData.
    /// </summary>
    private static Dictionary<string, string> userDatasLoaded = new Dictionary<string, string>();
    /// <summary>
    /// Server title values keyed by type name, with the same fill, fire, clear lifetime as
    /// userDatasLoaded.
    /// </summary>
    private static Dictionary<string, string> titleDatasLoaded = new Dictionary<string, string>();
    /// <summary>
    /// Pending JSON per type name for the server; cleared at the start of each SaveAllUserData, and
    /// a second SaveUserData of the same type overwrites the first.
    /// </summary>
    private static Dictionary<string, string> userDatasToSave = new Dictionary<string, string>();

    /// <summary>
    /// Gate checked by SaveAllUserData and OnApplicationPause; Awake sets it false and nothing here
    /// sets it true.
    /// </summary>
    [HideInInspector]
    public bool canSave = false;

    // Datos que requieren de lógica de reseteo
    [SerializeField]
    private Materials materialsInfo;
    [SerializeField]
    private BlackSmith blackSmith;
    [SerializeField]
    private Potion[] potionsInfo;

    #region Variables

    public string fileName = "GameInfo";
    public string fileV1 = "GameInfo";
    /// <summary>
    /// Every accessor below dereferences this record; it is null until Start runs ResetData and is
    /// replaced wholesale when LoadData receives a loaded record.
    /// </summary>
    public GameDataC gameData { get; private set; }

    // Si tenía datos de la versión antigua
    public bool isObsoleteLoad { get; private set; }

    #endregion


    /// <summary>
    /// Stored only locally by SaveAllUserData as the time of the last save, and read back by
    /// LoadAllUserData to decide whether server or local data wins.
    /// </summary>
    [Serializable]
    private class UserData {
        public long ticks;
    }

    /// <summary>
    /// Migrates an old save kept under the PlayerPrefs key "GameData" into the current gameData,
    /// which must already exist. Deleting the key afterwards makes the migration happen once.
    /// isObsoleteLoad then makes LoadData skip, so the migrated values are not overwritten. If
    /// parsing throws, the key stays and the flag stays false.
    /// </summary>
    public void LoadObsolete() {
        isObsoleteLoad = false;

        try {
            if (PlayerPrefs.HasKey("GameData")) {
                string dataPP = PlayerPrefs.GetString("GameData");       // info jugador
                gameData.LoadLastVersion(JsonUtility.FromJson<GameData>(dataPP));
                PlayerPrefs.DeleteKey("GameData");
                isObsoleteLoad = true;
            }
        }
        catch (Exception e) {
            Debug.LogError("Error: el fichero está corrupto");
            Debug.LogError(e.Message);
            Debug.LogError(e.Source);
        }
    }

    #region Datos del jugador

    // Oro
    public float Gold
    {
        get { return gameData.gold; }
        set { gameData.gold = value; }
    }

    // Gemas
    public float Gems
    {
        get { return gameData.gems; }
        set { gameData.gems = value; }
    }

    //Tickets(evoluciones)
    public float Tickets
    {
        get { return gameData.tickets; }
        set { gameData.tickets = value; }
    }

    // Tokens
    public float Tokens
    {
        get { return gameData.tokens; }
        set { gameData.tokens = value; }
    }

    public bool Registered
    {
        get { return gameData.registered; }
        set { gameData.registered = value; }
    }

    // Si ha comprado versión pro
    public bool ProVersion
    {
        get { return gameData.shopData.pv; }
        set {
            gameData.shopData.pv = value;
        }
    }

    public bool SemiProVersion
    {
        get { return gameData.shopData.spv; }
        set { gameData.shopData.spv = value; }
    }

    public bool MythicPack
    {
        get { return gameData.shopData.mp; }
        set { gameData.shopData.mp = value; }
    }

    // Obtener pack inicial
    public bool StarterPackGotten() { return gameData.shopData.sp; }
    // Coger pack inicial
    public void GetStarterPack() { gameData.shopData.sp = true; }

    /// <summary>
    /// cT is stamped by SaveData with DateTime.Now.ToString() and parsed back with the same culture
    /// rules. An empty value, meaning nothing was saved yet, returns the current time, so elapsed
    /// time since closing comes out as zero.
    /// </summary>
    public DateTime GetClosedTime () {
        if (gameData.cT != string.Empty) {
            return DateTime.Parse(gameData.cT);
        } else {
            return DateTime.Now;
        }
    }

    public int EvolutionLvl
    {
        // Stored levels below 1 read as 1, for example a fresh record with eLvl 0 reports level 1.
        get { return gameData.eLvl < 1 ? 1 : gameData.eLvl; }
        set { gameData.eLvl = value; }
    }

    #endregion

    #region Materials

    /// <summary>
    /// Clears every material to defaults first, so materials that are absent from the save stay at
    /// level 1 with weapons locked. It then copies saved entries onto the matching material by
    /// phase and onto weapons by type. ResetMaterials works on the serialized field, while the
    /// loops use the argument.
    /// </summary>
    public void SetMaterialsInfo(Materials materialsInfo) {
        ResetMaterials();

        for (int i = 0; i < gameData.materials.Length; i++) {
            // Find returns null when a saved phase has no matching material, which is skipped.
            Material material = materialsInfo.materials.Find(x => x.phase == gameData.materials[i].p);
            if (material == null)
                continue;

            material.levelPassiveSell = gameData.materials[i].psl;
            material.levelPassivePercentage = gameData.materials[i].ppl;
            material.weaponsWithoutUnlock = gameData.materials[i].wu;
            material.created = true;

            // Saved weapon entries whose type no longer exists in the material are ignored.
            for (int j = 0; j < gameData.materials[i].wd.Length; j++) {
                Weapon weapon = material.weapons.Find(x => x.type == gameData.materials[i].wd[j].wt);
                if (weapon != null) {
                    weapon.unlocked = gameData.materials[i].wd[j].u;
                    weapon.created = true;
                }
            }
        }

        // A record without special-material data gets one default entry built from each current
        // special material before being applied below.
        if (gameData.sMaterials == null) {
            gameData.sMaterials = new MaterialsDataC[materialsInfo.specialMaterials.Count];
            for (int i = 0; i < GlobalManager.Instance.materialsInfo.specialMaterials.Count; i++) {
                gameData.sMaterials[i] = new MaterialsDataC(materialsInfo.specialMaterials[i]);
            }
        }

        for (int i = 0; i < gameData.sMaterials.Length; i++) {
            SpecialMaterial material = materialsInfo.specialMaterials.Find(x => x.phase == gameData.sMaterials[i].p);
            if (material == null)
                continue;

            material.levelPassiveSell = gameData.sMaterials[i].psl;
            material.levelPassivePercentage = gameData.sMaterials[i].ppl;
            material.weaponsWithoutUnlock = gameData.sMaterials[i].wu;
            material.created = true;
            // Unlike the other fields, specialUnlocked is not cleared by ResetMaterials, so it
            // keeps its previous value when a special material has no saved entry.
            material.specialUnlocked = gameData.sMaterials[i].su;

            for (int j = 0; j < gameData.sMaterials[i].wd.Length; j++) {
                Weapon weapon = material.weapons.Find(x => x.type == gameData.sMaterials[i].wd[j].wt);
                if (weapon != null) {
                    weapon.unlocked = gameData.sMaterials[i].wd[j].u;
                    weapon.created = true;
                }
            }
        }

    }

    /// <summary>
    /// Default state: both passive levels 1, no weapons without unlock, every weapon locked.
    /// isCompleted is cleared only for regular materials.
    /// </summary>
    private void ResetMaterials () {
        foreach (Material material in materialsInfo.materials) {
            material.levelPassivePercentage = 1;
            material.levelPassiveSell = 1;
            material.weaponsWithoutUnlock = 0;
            material.created = true;
            material.isCompleted = false;
            foreach (Weapon weapon in material.weapons) {
                weapon.unlocked = false;
                weapon.created = true;
            }
        }

        foreach (SpecialMaterial material in materialsInfo.specialMaterials) {
            material.levelPassivePercentage = 1;
            material.levelPassiveSell = 1;
            material.weaponsWithoutUnlock = 0;
            material.created = true;
            foreach (Weapon weapon in material.weapons) {
                weapon.unlocked = false;
                weapon.created = true;
            }
        }
    }

    /// <summary>
    /// Reverse of SetMaterialsInfo: both arrays are replaced wholesale, one entry per material in
    /// list order, so the next load matches them back by phase.
    /// </summary>
    public void SaveMaterialsInfo(Materials materialsInfo) {
        List<MaterialsDataC> data = new List<MaterialsDataC>();
        foreach (Material m in materialsInfo.materials) {
            data.Add(new MaterialsDataC(m));
        }
        gameData.materials = data.ToArray();
        List<MaterialsDataC> dataS = new List<MaterialsDataC>();
        foreach (SpecialMaterial m in materialsInfo.specialMaterials) {
            dataS.Add(new MaterialsDataC(m));
        }
        gameData.sMaterials = dataS.ToArray();
    }

    /// <summary>
    /// The list holds the same Passive objects as bsPas, so the saved level, unlock and created
    /// flags are written onto the caller's objects as well as the returned array.
    /// </summary>
    public Passive[] GetBlackSmithPassives (Passive[] bsPas) {
        List<Passive> passives = new List<Passive>(bsPas);

        // Each saved passive is matched by title. A saved title that no longer exists makes Find
        // return null, and that entry is skipped.
        foreach (PassiveDataC pasData in gameData.bPassives) {
            Passive pas = passives.Find(x => x.title == pasData.n);
            if (pas != null) {
                pas.lvl = pasData.l;
                pas.unlocked = pasData.u;
                pas.created = pasData.c;
            }
        }

        return passives.ToArray();
    }

    /// <summary>
    /// Rebuilds the saved array one entry per passive; GetBlackSmithPassives later matches these
    /// back by title.
    /// </summary>
    public void SaveBlackSmithPassives (Passive[] bsPas) {
        gameData.bPassives = new PassiveDataC[bsPas.Length];
        for (int i = 0; i < bsPas.Length; i++) {
            gameData.bPassives[i] = new PassiveDataC(bsPas[i]);

        }
    }

    // Number phase
    public int Phase
    {
        get { return gameData.phase; }
        set { gameData.phase = value; }
    }

    // MÉTODOS DE MATERIALES DURANTE EL JUEGO
    public int MaterialSelected
    {
        get { return gameData.materialSelected; }
        set { gameData.materialSelected = value; }
    }

    // Si es la primera vez
    public bool FirstTime
    {
        get { return gameData.ft; }
        set { gameData.ft = value; }
    }

    // Número de fase del tutorial
    public int TutorialPhase
    {
        get { return gameData.tP; }
        set { gameData.tP = value; }
    }

    // Número de armas del almacén
    public Warehouse.WeaponsCount WeaponsCount
    {
        get { return gameData.weaponsCount; }
        set { gameData.weaponsCount = value; }
    }

    #endregion

    #region Pociones

    /// <summary>
    /// Replaces the saved potions with one entry per potion, matched back by potionName in
    /// SetPotionsInfo.
    /// </summary>
    public void SavePotionsInfo(Potion[] potis) {
        gameData.potions = new PotionsDataC[potis.Length];
        for (int i = 0; i < potis.Length; i++) {
            gameData.potions[i] = new PotionsDataC(potis[i]);

        }
    }

    /// <summary>
    /// No reset happens first, so potions without a saved entry keep whatever state they already
    /// had.
    /// </summary>
    public void SetPotionsInfo(Potions potions) {
        for (int i = 0; i < gameData.potions.Length; i++) {
            Potion potion = potions.list.Find(x => x.potionName == gameData.potions[i].n);
            if (potion != null) {
                potion.remainingTime = gameData.potions[i].rt;
                potion.isActive = gameData.potions[i].a;
                potion.isUnlocked = gameData.potions[i].u;
                potion.created = gameData.potions[i].c;
            }
        }
    }

    #endregion

    #region Sonidos

    // Si los sonidos están activos o no
    public float SoundValue
    {
        get { return gameData.sV; }
        set { gameData.sV = value; }
    }

    // Si la musica está activa o no
    public float MusicValue
    {
        get { return gameData.mV; }
        set { gameData.mV = value; }
    }

    #endregion

    #region Misiones

    /// <summary>
    /// A non-empty legacy missions array wins; otherwise missions are rebuilt from missionsData.
    /// Because SaveMissions empties that array, every load after the first save takes the
    /// missionsData path.
    /// </summary>
    public List<Mission> GetCurrentMissions () {
        List<Mission> missions = new List<Mission>();

        if (gameData.missions.Length > 0) {
            missions = new List<Mission>(gameData.missions);
        } else {
            foreach (MissionData mData in gameData.missionsData) {
                missions.Add(new Mission(mData));
            }
        }

        return missions;
    }

    /// <summary>
    /// Emptying the legacy array here is what switches GetCurrentMissions over to missionsData.
    /// </summary>
    public void SaveMissions (Mission[] missions) {
        gameData.missions = new Mission[0];
        List<MissionData> data = new List<MissionData>();
        foreach (Mission mission in missions) {
            data.Add(new MissionData(mission));
        }
        gameData.missionsData = data.ToArray();
    }

    public string TimerMission
    {
        get { return gameData.tM; }
        set { gameData.tM = value; }
    }

    public int CurrentMission
    {
        get { return gameData.cM; }
        set { gameData.cM = value; }
    }

    public int NumMission
    {
        get { return gameData.nM; }
        set { gameData.nM = value; }
    }

    /// <summary>
    /// The getter itself resets the purchase counter once a full day has passed since dMB and
    /// restamps dMB. For example, dMB yesterday 10:00 and now 11:00 gives 1.04 days, so the counter
    /// resets; at 09:00 it gives 0.96 days and does not. An unparsable dMB counts as now, giving 0
    /// days, so no reset happens and dMB is not written.
    /// </summary>
    public int TimesMissionBuy
    {
        get {
            System.DateTime now = System.DateTime.Now;
            System.DateTime curentDate;
            if (!System.DateTime.TryParse(gameData.dMB, out curentDate))
                curentDate = now;
            var days = now.Subtract(curentDate).TotalDays;
            if (days >= 1) {
                gameData.fGT = 0;
                gameData.dMB = now.ToString();
            }

            return gameData.fGT;
        }
        set { gameData.fGT = value; }
    }

    #endregion

    #region Recompensa diaria

    // Obtener la anterior recompensa
    public string GetLastRewardTime()
    {
        return gameData.dailyReward.t;
    }

    // Obtener lista de recompensas
    public DailyReward.RewardType[] GetDailyRewards()
    {
        return gameData.dailyReward.rs;
    }

    // Restart daily reward
    public DailyReward.RewardType[] RestartDailyRewards()
    {
        // Assigns and returns the same empty array, so callers start the cycle over.
        return gameData.dailyReward.rs = new DailyReward.RewardType[0];
    }

    // Añadir recompensa
    public void AddNewReward(DailyReward.RewardType type)
    {
        // Keeps at most six rewards. Adding to a list that already holds six clears it instead,
        // and the new type is not stored. The reward time is restamped in both cases.
        if (gameData.dailyReward.rs.Length < 6) {
            List<DailyReward.RewardType> temp = new List<DailyReward.RewardType>(gameData.dailyReward.rs);
            temp.Add(type);
            gameData.dailyReward.rs = temp.ToArray();
        } else
            gameData.dailyReward.rs = new DailyReward.RewardType[0];

        gameData.dailyReward.t = DateTime.Now.ToString();
    }

    #endregion

    #region STATS PARA LOGROS

    /// <summary>
    /// Each Add method increments one counter and then asks GameCenterManager to re-check the
    /// matching achievement, so the check sees the new value.
    /// </summary>
    public void AddWeaponForged()
    {
        gameData.infoData.wf++;
        GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.WEAPONS);
    }

    public void AddHammerLvl()
    {
        gameData.infoData.hl++;
        GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.HAMMER);
    }

    public void AddLegendaryWeapon()
    {
        gameData.infoData.lw++;
        GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.LEGENDARY_WEAPON);
    }

    public void AddShare()
    {
        gameData.infoData.sd++;
        GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.SHARE);
    }

    public void AddMaterialMaxLvl()
    {
        gameData.infoData.mml++;
        GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.MATERIAL);
    }

    public void AddWeaponUnlock()
    {
        gameData.infoData.wu++;
        GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.UNLOCK_WEAPONS);
    }

    /// <summary>
    /// A full reset clears every counter, refills the video allowance to 10, clears fame and the
    /// starter pack. An evolve keeps those and rebuilds unlocked weapons as legendary weapons plus
    /// up to 5 per special material. For example, lw 3 with special materials at 7 and 2 unlocked
    /// gives 3 + 5 + 2 = 10.
    /// </summary>
    public void Reset (bool inEvolve = false) {
        gameData.infoData.mml = 0;
        gameData.infoData.hl = 0;
        gameData.infoData.wf = 0;
        if (!inEvolve) {
            gameData.infoData.wu = 0;
            gameData.infoData.lw = 0;
            gameData.infoData.vr = 10;
            gameData.shopData.sp = false;
            gameData.infoData.f = 0;
        } else {
            gameData.infoData.wu = gameData.infoData.lw;
            foreach (SpecialMaterial sp in GlobalManager.Instance.materialsInfo.specialMaterials) {
                gameData.infoData.wu += sp.unlockedWeapons > 5 ? 5 : sp.unlockedWeapons;
            }
        }
    }

    public int HammerLvl
    {
        get { return gameData.infoData.hl; }
        set { gameData.infoData.hl = value; }
    }

    public int LegendaryWeapon
    {
        get { return gameData.infoData.lw; }
        set { gameData.infoData.lw = value; }
    }

    public int MaterialMaxLvl
    {
        get { return gameData.infoData.mml; }
        set { gameData.infoData.mml = value; }
    }

    public int WeaponsUnlock
    {
        get { return gameData.infoData.wu; }
        set { gameData.infoData.wu = value; }
    }

    public int WeaponsForged
    {
        get { return gameData.infoData.wf; }
        private set { gameData.infoData.wf = value; }
    }

    public int SharesDone
    {
        get { return gameData.infoData.sd; }
        private set { gameData.infoData.sd = value; }
    }

    // Añadir un nuevo logro
    public void AddNewAchievement(string title)
    {
        // Duplicate titles are ignored; the array is rebuilt on each call.
        List<string> temp = new List<string>(gameData.infoData.a);
        if (!temp.Contains(title))
            temp.Add(title);

        gameData.infoData.a = temp.ToArray();
    }

    public bool AchievementExist(string title)
    {
        return new List<string>(gameData.infoData.a).Contains(title);
    }

    // ADD FAME
    public void AddFame(int amount)
    {
        // Zero or negative amounts are ignored, so fame can only grow here; Reset is the other
        // writer.
        if (amount <= 0)
            return;

        Fame += amount;
    }

    public int Fame
    {
        get { return gameData.infoData.f; }
        private set { gameData.infoData.f = value; }
    }

    // Recompensas VIDEOS
    public DateTime GetVideoTime()
    {
        // An empty or unparsable vT yields the current time.
        DateTime date;
        if (DateTime.TryParse(gameData.vT, out date))
            return date;

        return DateTime.Now;
    }

    public int VideosRemaining
    {
        get {
            // dt is read before current, so an empty vT parses to a time no later than current and
            // takes the refill branch. Another example: vT yesterday 23:00 and now 08:00 has a
            // later date, so vr goes back to 10 and vT is restamped by this getter.
            System.DateTime dt = GetVideoTime(), current = System.DateTime.Now;
            int fechaComparada = System.DateTime.Compare(dt, current);
            // A stored video time in the future returns 0 videos. Otherwise the 10-video allowance
            // refills when the date has moved on, or when no time is stored.
            if (fechaComparada <= 0) {
                // Compruebo si ha pasado un dia para recargar
                if (current.Date > dt.Date || gameData.vT == string.Empty) {
                    gameData.infoData.vr = 10;
                    gameData.vT = current.ToString();
                }

                return gameData.infoData.vr;
            } else {
                return 0;
            }
        }
        private set { gameData.infoData.vr = value; }
    }

    /// <summary>
    /// Works on the stored count directly, without the daily refill of VideosRemaining, and never
    /// goes below 0.
    /// </summary>
    public int VideoWatched()
    {
        if (gameData.infoData.vr > 0)
            gameData.infoData.vr--;

        return gameData.infoData.vr;
    }

    #endregion

    #region PROMOCIONALES EXTERNOS

    public bool Rated
    {
        get { return gameData.r; }
        set { gameData.r = value; }
    }

    // Si se ha seguido en Twitter
    public bool FollowedOnTwitter
    {
        get { return gameData.fOT; }
        set { gameData.fOT = value; }
    }

    public bool PlayOffline
    {
        get { return gameData.po; }
        set { gameData.po = value; }
    }

    #endregion

    #region SKINS

    /// <summary>
    /// Marks each skin as bought exactly when its name appears in psb under ordinal comparison, so
    /// skins not listed are set back to not bought.
    /// </summary>
    public void UpdatePlayerSkins (PlayerSkin[] playerSkins) {
        if (gameData.skinsData == null) {
            gameData.skinsData = new SkinsDataC();
        }

        for (int i = 0; i < playerSkins.Length; i++) {
            playerSkins[i].bougth = Array.Exists(gameData.skinsData.psb, x => string.Equals(x, playerSkins[i].name, StringComparison.Ordinal));
        }
    }

    /// <summary>
    /// Adding a name already in psb does nothing, so the list holds no duplicates from this method.
    /// </summary>
    public void PlayerSkinBought (string newSkin) {
        if (gameData.skinsData == null) {
            gameData.skinsData = new SkinsDataC();
        }

        if (Array.Exists(gameData.skinsData.psb, x => string.Equals(x, newSkin))) {
            return;
        }

        List<string> psb = new List<string>(gameData.skinsData.psb);
        psb.Add(newSkin);
        gameData.skinsData.psb = psb.ToArray();
    }

    public string PlayerSkinSelected
    {
        get {
            return gameData.skinsData.ps;
        }
        set {
            gameData.skinsData.ps = value;
        }
    }

    /// <summary>
    /// Same as UpdatePlayerSkins but for background skins, matched against bsb.
    /// </summary>
    public void UpdateBackgroundSkins(BackgroundSkin[] backgroundSkins) {
        if (gameData.skinsData == null) {
            gameData.skinsData = new SkinsDataC();
        }

        for (int i = 0; i < backgroundSkins.Length; i++) {
            backgroundSkins[i].bougth = Array.Exists(gameData.skinsData.bsb, x => string.Equals(x, backgroundSkins[i].name, StringComparison.Ordinal));
        }
    }

    /// <summary>
    /// Same duplicate check as PlayerSkinBought, on the background list.
    /// </summary>
    public void BackgroundSkinBought(string newSkin) {
        if (gameData.skinsData == null) {
            gameData.skinsData = new SkinsDataC();
        }

        if (Array.Exists(gameData.skinsData.bsb, x => string.Equals(x, newSkin))) {
            return;
        }

        List<string> bsb = new List<string>(gameData.skinsData.bsb);
        bsb.Add(newSkin);
        gameData.skinsData.bsb = bsb.ToArray();
    }

    public string BackgroundSkinSelected
    {
        get {
            return gameData.skinsData.bs;
        }
        set {
            gameData.skinsData.bs = value;
        }
    }

    #endregion

    #region Monobehaviour

    /// <summary>
    /// Saves only when the app goes to the background and saving is enabled; resuming does not
    /// save.
    /// </summary>
    public override void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus && canSave) {
            SaveAllUserData();
        }
    }

    /// <summary>
    /// SaveAllUserData checks canSave itself, so quitting before saving is enabled writes nothing.
    /// </summary>
    public override void OnApplicationQuit() {
        SaveAllUserData();
    }

    #endregion

    public override void Awake() {
        canSave = false;
    }

    #region Métodos

    /// <summary>
    /// Each call adds another subscription, so running it twice would load and save twice per
    /// event. ResetData runs after subscribing, so gameData exists before any load fires.
    /// </summary>
    public override void Start() {
        onLoadUserData += LoadData;
        onSaveUserData += SaveData;
        NativeShare.onNativeShare += AddShare;

        ResetData();
    }

    private void ResetData() {
        gameData = new GameDataC();
    }

    /// <summary>
    /// GlobalManager.Save runs before the record is serialized. The close time is stamped just
    /// before serializing, so the next GetClosedTime reads this save's time.
    /// </summary>
    private void SaveData() {
        if (GlobalManager.Instance != null) {
            GlobalManager.Instance.Save();
        }

        gameData.cT = System.DateTime.Now.ToString();

        SaveUserData(gameData);
    }

    /// <summary>
    /// Skipped after a legacy migration this session. A record with no blacksmith passives, such as
    /// the new GameDataC returned when nothing is stored, is filled in from the inspector assets by
    /// gameData.LoadData.
    /// </summary>
    private void LoadData() {
        if (!isObsoleteLoad) {
            LoadUserData<GameDataC>((data) => {
                gameData = data;

                if (gameData.bPassives == null || gameData.bPassives.Count() == 0) {
                    gameData.LoadData(materialsInfo, blackSmith.passives, potionsInfo);
                }
            });
        }
    }

    #region Métodos Read / Write (en mi caso en PlayerPrefs)

    /// <summary>
    /// Editor context-menu entry for the static save.
    /// </summary>
    [ContextMenu ("SaveAllUserData")]
    public void saveAllUserData () {
        SaveAllUserData();
    }

    /// <summary>
    /// Does nothing unless saving is enabled and someone is subscribed. The queue is cleared before
    /// subscribers refill it through SaveUserData.
    /// </summary>
    public static void SaveAllUserData() {
        if (!Instance.canSave) {
            return;
        }
        if (onSaveUserData != null) {
            userDatasToSave.Clear();
            onSaveUserData();
            // Written only to PlayerPrefs and not queued, so this timestamp never reaches the
            // server.
            SavePlayerPrefsData(new UserData { ticks = DateTime.UtcNow.Ticks });

            if (Login.isLogged) {

                int dataCount = userDatasToSave.Count;
                // Batches of ten: 23 entries give 3 groups covering 0–9, 10–19 and 20–22. An exact
                // multiple such as 20 gives a third group whose Take is empty, and that empty
                // dictionary is still passed to SetUserData.
                int groupsAmount = (dataCount / 10) + 1;

                for (int i = 0; i < groupsAmount; i++) {
                    int skipIndex = 10 * i;
                    int takeIndex = (i + 1) * 10;

                    Dictionary<string, string> dataToSend = userDatasToSave.Skip(skipIndex).Take(takeIndex - skipIndex).ToDictionary(k => k.Key, v => v.Value);
                    Data.Client.SetUserData(dataToSend);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that yields until either server callback has run. Offline or on failure, it loads
    /// from PlayerPrefs by clearing hasServerPriority.
    /// </summary>
    public static IEnumerator LoadAllUserData() {
        if (Login.isLogged) {
            bool dataLoaded = false;

            Data.Client.GetUserData(
                (result) => {
                    if (onLoadUserData != null) {
                        DateTime lastUpdated = new DateTime();
                        userDatasLoaded.Clear();
                        foreach (string key in result.Keys) {
                            userDatasLoaded[key] = result[key].Value;
                            // Tracks the newest LastUpdated across all keys, starting from
                            // DateTime's minimum value.
                            if (DateTime.Compare(lastUpdated, result[key].LastUpdated) < 0) {
                                lastUpdated = result[key].LastUpdated;
                            }
                        }

                        // Server wins ties within 5 seconds. Server 12:00:00 becomes 12:00:05, so
                        // a local stamp of 12:00:03 loses to the server and one of 12:00:06 wins.
                        lastUpdated = lastUpdated.AddSeconds(5); // 5 segundos extra

                        // With no local stamp the server always wins, even when it returned no
                        // keys; then every LoadUserData gets a new T().
                        if (PlayerPrefs.HasKey(typeof(UserData).ToString())) {
                            DateTime localLastUpdated = new DateTime(LoadPlayerPrefsData<UserData>().ticks);
                            hasServerPriority = DateTime.Compare(lastUpdated, localLastUpdated) >= 0;
                        } else {
                            hasServerPriority = true;
                        }

                        // Subscribers must call LoadUserData synchronously here, because the map
                        // is cleared right after.
                        onLoadUserData();
                        userDatasLoaded.Clear();
                    }
                    dataLoaded = true;
                },
                () => {
                    if (onLoadUserData != null) {
                        hasServerPriority = false;
                        onLoadUserData();
                    }
                    dataLoaded = true;
                }
            );

            yield return new WaitUntil(() => dataLoaded);

        } else if (onLoadUserData != null) {
            hasServerPriority = false;
            onLoadUserData();
        }
    }

    /// <summary>
    /// Same shape as LoadAllUserData but without priority. Offline subscribers read the PlayerPrefs
    /// copies that LoadTitleData cached earlier.
    /// </summary>
    public static IEnumerator LoadAllTitleData() {
        if (Login.isLogged) {
            bool titlesLoaded = false;

            Data.Client.GetTitlesData(
                (result) => {
                    if (onLoadTitleData != null) {
                        titleDatasLoaded.Clear();
                        foreach (string key in result.Keys) {
                            titleDatasLoaded[key] = result[key];
                        }
                        onLoadTitleData();
                        titleDatasLoaded.Clear();
                    }
                    titlesLoaded = true;
                },
                () => {
                    if (onLoadTitleData != null) {
                        onLoadTitleData();
                    }
                    titlesLoaded = true;
                }
            );

            yield return new WaitUntil(() => titlesLoaded);

        } else if (onLoadTitleData != null) {
            onLoadTitleData();
        }
    }

    /// <summary>
    /// Keyed by the runtime type's name, so each type has one slot both in the server queue and in
    /// PlayerPrefs.
    /// </summary>
    public static void SaveUserData(object data) {
        userDatasToSave[data.GetType().ToString()] = JsonUtility.ToJson(data);
        SavePlayerPrefsData(data);
    }

    /// <summary>
    /// JsonUtility writes only serializable fields, so anything it skips is lost on reload.
    /// </summary>
    private static void SavePlayerPrefsData(object data) {
        Debug.Log("Guardado " + data.GetType().ToString());
        PlayerPrefs.SetString(data.GetType().ToString(), JsonUtility.ToJson(data));
    }

    /// <summary>
    /// With server priority, a type the server lacks becomes a new T() rather than falling back to
    /// PlayerPrefs.
    /// </summary>
    public static void LoadUserData<T>(Action<T> resultCallback) where T : new() {

        if (DataManager.hasServerPriority) {
            if (userDatasLoaded.ContainsKey(typeof(T).ToString())) {
                resultCallback(JsonUtility.FromJson<T>(userDatasLoaded[typeof(T).ToString()]));
            } else {
                resultCallback(new T());
            }
        } else {
            resultCallback(LoadPlayerPrefsData<T>());
        }
    }

    /// <summary>
    /// A server title value is also cached to PlayerPrefs under the same type key, which is what
    /// the offline branch reads. Parsing twice gives the cache write and the callback separate
    /// objects.
    /// </summary>
    public static void LoadTitleData<T>(Action<T> resultCallback) where T : new () {
        if (Login.isLogged) {
            if (titleDatasLoaded.ContainsKey(typeof(T).ToString())) {
                SavePlayerPrefsData(JsonUtility.FromJson<T>(titleDatasLoaded[typeof(T).ToString()]));
                resultCallback(JsonUtility.FromJson<T>(titleDatasLoaded[typeof(T).ToString()]));
            } else {
                resultCallback(new T());
            }
        } else {
            resultCallback(LoadPlayerPrefsData<T>());
        }
    }

    /// <summary>
    /// A missing key yields a default-constructed T.
    /// </summary>
    private static T LoadPlayerPrefsData<T>() where T : new() {
        if (PlayerPrefs.HasKey(typeof(T).ToString())) {
            string encodedData = PlayerPrefs.GetString(typeof(T).ToString());
            return JsonUtility.FromJson<T>(encodedData);
        } else {
            return new T();
        }
    }
    #endregion
    #endregion
}
