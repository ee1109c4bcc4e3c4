/*
 * Holds the game's persistent state in one singleton: four currencies, missions, the selected
 * material and phase, evolution level, purchase flags and the menu alert badges. Each currency has
 * a displayed value, whose setter rewrites its label, and a separate hidden value, which is what
 * gets saved. Adds change one side, removes lower both, and the Check methods copy hidden into
 * displayed. Start loads from DataManager, runs Reset on a first run and recomputes the badges.
 * Save first calls each present scene manager's save, then copies this state into DataManager.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using ValdaTro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Snapshot of mission progress; fields that do not apply to the event are zero, false or -1.
/// </summary>
public struct MissionEventData
{
    public float timePassed;
    public float gold;
    public int materialType;
    public int phase;
    public bool weaponRepared;

    public MissionEventData(Material material, float gold, int phase, float timePassed)
    {
        // Keeps the material's phase number as an int, not the material itself.
        this.materialType = material.phase;
        this.gold = gold;
        this.phase = phase;
        this.timePassed = timePassed;
        this.weaponRepared = false;
    }
    public MissionEventData(float timePassed, bool weaponRepared)
    {
        // The repair form has no material, so material type and phase are -1 and gold is zero.
        this.materialType = -1;
        this.gold = 0;
        this.phase = -1;
        this.timePassed = timePassed;
        this.weaponRepared = weaponRepared;
    }
}

[TutorialClass]
public class GlobalManager : MonoBehaviour
{
    public static GlobalManager Instance { get; private set; } //sistema que detecta si ha una instancia el cual funciona como un singlenton o script persistente en toda las escenas

    /// <summary>
    /// Load replaces this list wholesale and Reset clears it; Save writes it out as an array.
    /// </summary>
    public List<Mission> currentMissions = new List<Mission> { };
    /// <summary>
    /// Load and Reset both set this to an empty Mission, and Save does not write it.
    /// </summary>
    public Mission missionSelected = new Mission();
    [Header("Other")]
    public string timerMission = string.Empty;

    [Header("ScriptableObjects")]
    public Materials materialsInfo;
    public BlackSmith blacksmith;
    public Passive evolution;
    public Potions potions;
    [Header("Missions Info")]
    public MissionsInfo missionsInfo;

    [Header("UI")]
    private float _gold;
    private float hidden_gold;
    private float _gems;
    private float _tickets;
    private float hidden_tickets;
    private float _tokens;

    [SerializeField]
    private TextMeshProUGUI goldText;
    [SerializeField]
    private Animator goldAnim;
    [SerializeField]
    private TextMeshProUGUI gemsText;
    [SerializeField]
    private Animator gemsAnim;
    [SerializeField]
    private TextMeshProUGUI ticketText;
    [SerializeField]
    private Animator ticketsAnim;
    [SerializeField]
    private TextMeshProUGUI tokensText;
    [SerializeField]
    private Animator tokensAnim;

    /// <summary>
    /// The private setter also writes the label, so goldText must be assigned before Load first
    /// sets it; gold is formatted through NumberFormat, while the other balances use plain
    /// ToString.
    /// </summary>
    public float gold
    {
        get { return _gold; }
        private set
        {
            _gold = value;
            goldText.text = NumberFormat.AdjustNumber(_gold);
        }
    }
    public float gems
    {
        get { return _gems; }
        private set
        {
            _gems = value;
            gemsText.text = _gems.ToString();
        }
    }
    public float tickets
    {
        get { return _tickets; }
        private set
        {
            _tickets = value;
            ticketText.text = _tickets.ToString();
        }
    }
    public float tokens
    {
        get { return _tokens; }
        private set
        {
            _tokens = value;
            tokensText.text = _tokens.ToString();
        }
    }

    /// <summary>
    /// Readable from outside, unlike hidden_gold and hidden_tickets, which are private fields.
    /// </summary>
    public float hidden_gems { get; private set; }
    public float hidden_tokens { get; private set; }

    /// <summary>
    /// Start shows this only during an event and once phase passes 3 or the evolution level passes
    /// 1.
    /// </summary>
    public GameObject tokensContainer;

    [Header("Alerts")]
    [SerializeField]
    private GameObject hammerAlert;
    [SerializeField]
    private GameObject potionsAlert;
    [SerializeField]
    private GameObject missionsAlert;
    [SerializeField]
    private GameObject materialAlert;
    [SerializeField]
    private GameObject galleryAlert;

    [Header("Notifications Manager")]
    [SerializeField]
    private GameObject notificationsMgr;

    [Header("Skins Controller")]
    public SkinController skinController;

    /// <summary>
    /// CheckMaterials reads materials up to index phase + 1 and CheckGallery up to index phase, so
    /// the materials list must be at least phase + 2 long.
    /// </summary>
    public int phase;
    /// <summary>
    /// Start replaces a negative value with phase when no event is running; Reset sets it to 0
    /// together with phase.
    /// </summary>
    public int materialSelected;
    public Warehouse.WeaponsCount weaponsCounter;

    /// <summary>
    /// Copied to and from DataManager by Save and Load; Reset leaves these flags untouched.
    /// </summary>
    public bool semiProVersion;
    public bool proVersion;
    public bool mythicPack;

    /// <summary>
    /// Raised only by AddGold and RemoveGold; the hidden-balance methods raise nothing.
    /// </summary>
    [TutorialEvent]
    UnityEvent OnGoldEarned = new UnityEvent();
    [TutorialEvent]
    UnityEvent OnGoldUsed = new UnityEvent();

    //COn este metodo lo que pretendemos es que si ua instancia existe le damos su referencia
    //Y si no existe entonces quiero que no se destruya
    //Y si alguien quiere instanciar otra entonces la destruyo inmediatamente
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Ya se ha instanciado el GlobalManager");
            Destroy(gameObject);
            // The early return stops the duplicate from running the frame-rate and camera setup
            // below.
            return;
        }

        // Caps rendering at 30 frames per second and keeps the screen from dimming while the game
        // runs.
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        var targetRatio = Camera.main.aspect;
        // Narrow screens get a larger orthographic size, which shows more of the scene vertically.
        // An aspect of 1080/2250 = 0.48 gives 6.46, 1080/2340 ≈ 0.46 gives 6.8, and exactly 0.47,
        // or 0.5 and wider, keeps the camera's own size.
        if (targetRatio < 0.5f && targetRatio > 0.47f)
        {
            Camera.main.orthographicSize = 6.46f;
        }
        else if (targetRatio < 0.47f)
        {
            Camera.main.orthographicSize = 6.8f;
        }
    }

    private void Start()
    {
        // Load must come first: Reset clears the balances by removing the loaded amounts, and the
        // badge checks read the loaded state.
        Load();
        if (DataManager.Instance.FirstTime)
        {
            DataManager.Instance.FirstTime = false;
            Reset();
        }
        CheckAll();
        // An already registered player gets the notifications object here; a first registration
        // goes through InstantiateNotificationManager instead.
        if (DataManager.Instance.Registered)
        {
            Instantiate(notificationsMgr, transform, false);
        }
        // Uses the same gate as the special-material part of CheckMaterials.
        tokensContainer.SetActive(materialsInfo.InEvent() && (phase > 3 || evolution.lvl > 1));
        // A negative selection is replaced with the current phase only when no event is running.
        if (!materialsInfo.InEvent() && materialSelected < 0)
        {
            materialSelected = phase;
        }
        // Totals unlocked weapons across regular and special materials, e.g. 3 + 2 + 1 = 6, and
        // stores the total in DataManager.
        int totWeapons = 0;
        foreach (Material material in materialsInfo.materials)
        {
            totWeapons += material.unlockedWeapons;
        }
        foreach (SpecialMaterial specialMaterial in materialsInfo.specialMaterials)
        {
            totWeapons += specialMaterial.unlockedWeapons;
        }
        DataManager.Instance.WeaponsUnlock = totWeapons;
    }

    public void Save()
    {
        // Every scene manager that is present gets its SaveGlobalInfo call before this object
        // writes to DataManager; absent managers are skipped.
        if (GameManager.Instance != null)
        {
            GameManager.Instance.SaveGlobalInfo();
        }
        if (MissionsBoardManager.Instance != null)
        {
            MissionsBoardManager.Instance.SaveGlobalInfo();
        }
        if (MissionsManager.Instance != null)
        {
            MissionsManager.Instance.SaveGlobalInfo();
        }
        if (MaterialsManager.Instance != null)
        {
            MaterialsManager.Instance.SaveGlobalInfo();
        }
        if (HammerManager.Instance != null)
        {
            HammerManager.Instance.SaveGlobalInfo();
        }
        if (PotionsManager.Instance != null)
        {
            PotionsManager.Instance.SaveGlobalInfo();
        }
        if (skinController != null)
        {
            skinController.SaveSkinData();
        }

        // The hidden balances are what persist, so an amount that was only shown and never added
        // through the AddHidden methods does not survive a reload.
        DataManager.Instance.Gold = hidden_gold;
        DataManager.Instance.Gems = hidden_gems;
        DataManager.Instance.Tickets = hidden_tickets;
        DataManager.Instance.Tokens = hidden_tokens;
        DataManager.Instance.SaveMissions(currentMissions.ToArray());
        DataManager.Instance.SaveMaterialsInfo(materialsInfo);
        DataManager.Instance.SaveBlackSmithPassives(blacksmith.passives);
        DataManager.Instance.Phase = phase;
        DataManager.Instance.TimerMission = timerMission;
        // TutorialManager and AudioManager are read without a null check, so both must exist when
        // Save runs.
        DataManager.Instance.TutorialPhase = TutorialManager.Instance.checkPoint;
        DataManager.Instance.MaterialSelected = materialSelected;
        DataManager.Instance.WeaponsCount = weaponsCounter;
        DataManager.Instance.SavePotionsInfo(potions.list.ToArray());
        DataManager.Instance.EvolutionLvl = evolution.lvl;
        DataManager.Instance.SoundValue = AudioManager.Instance.soundVolume;
        DataManager.Instance.MusicValue = AudioManager.Instance.musicVolume;
        DataManager.Instance.CurrentMission = missionsInfo.completedMissions;
        DataManager.Instance.NumMission = missionsInfo.missionToCreate;
        DataManager.Instance.ProVersion = proVersion;
        DataManager.Instance.SemiProVersion = semiProVersion;
        DataManager.Instance.MythicPack = mythicPack;
    }

    public void Load()
    {
        // After a load, the displayed and hidden balances start equal.
        gold = hidden_gold = DataManager.Instance.Gold;
        gems = hidden_gems = DataManager.Instance.Gems;
        tickets = hidden_tickets = DataManager.Instance.Tickets;
        tokens = hidden_tokens = DataManager.Instance.Tokens;
        currentMissions = DataManager.Instance.GetCurrentMissions();
        missionSelected = new Mission();
        timerMission = DataManager.Instance.TimerMission;
        // The evolution level is assigned before any of the SetEvolution calls below run.
        missionsInfo.completedMissions = DataManager.Instance.CurrentMission;
        missionsInfo.missionToCreate = DataManager.Instance.NumMission;
        evolution.lvl = DataManager.Instance.EvolutionLvl;
        materialsInfo.passiveSell.SetEvolution();
        materialsInfo.passivePercentage.SetEvolution();
        DataManager.Instance.SetMaterialsInfo(materialsInfo);
        // GetBlackSmithPassives receives the current list and its result replaces it. Each passive
        // then gets SetEvolution, and UpdatePassives runs only after phase has also been loaded.
        blacksmith.passives = DataManager.Instance.GetBlackSmithPassives(blacksmith.passives);
        foreach (var passive in blacksmith.passives)
        {
            passive.SetEvolution();
        }
        phase = DataManager.Instance.Phase;
        blacksmith.UpdatePassives();
        materialSelected = DataManager.Instance.MaterialSelected;
        weaponsCounter = DataManager.Instance.WeaponsCount;
        DataManager.Instance.SetPotionsInfo(potions);
        // Music volume is assigned directly, while sound volume goes through SetSoundVolume.
        AudioManager.Instance.musicVolume = DataManager.Instance.MusicValue;
        AudioManager.Instance.SetSoundVolume(DataManager.Instance.SoundValue);
        proVersion = DataManager.Instance.ProVersion;
        semiProVersion = DataManager.Instance.SemiProVersion;
        mythicPack = DataManager.Instance.MythicPack;

        // The skin controller is optional; without it, skin data is neither loaded here nor saved
        // in Save.
        if (skinController != null)
        {
            skinController.LoadSkinData(true);
        }
    }

    /// <summary>
    /// With inEvolve true, gold, phase, selection, missions and the evolution created flag are
    /// cleared, and passives reset with the flag passed on. Gems, tickets, tokens, evolution level,
    /// tutorial progress, potion unlocks and Game Center state are kept.
    /// </summary>
    public void Reset(bool inEvolve = false)
    {
        // RemoveGold also lowers hidden gold by the same amount when hidden gold covers it, and
        // the second call clears what is left. Gold 100 with hidden 150 goes to 0 and 50, then 0.
        // Gold 100 with hidden 80 leaves hidden at 80, which the second call then clears. With
        // zero gold, RemoveGold returns false and changes nothing.
        RemoveGold(gold);
        RemoveHiddenGold(hidden_gold);
        if (!inEvolve)
        {
            RemoveGems(gems);
            RemoveHiddenGems(hidden_gems);
            RemoveTickets(tickets);
            RemoveHiddenTickets(hidden_tickets);
            RemoveTokens(tokens);
            RemoveHiddenTokens(hidden_tokens);
        }
        CoinSpawner.Reset();
        materialSelected = phase = 0;
        materialsInfo.ResetPassives(inEvolve);
        blacksmith.ResetPassives(inEvolve);
        if (!inEvolve)
        {
            evolution.lvl = 1;

        }
        // The evolution created flag is cleared in both kinds of reset.
        evolution.created = false;
        if (!inEvolve)
        {
            TutorialManager.Instance.Reset();
            TutorialManager.Instance.StartTutorial();
        }
        missionSelected = new Mission();
        currentMissions.Clear();
        timerMission = string.Empty;
        // Mission numbering restarts at 1 with no completed missions.
        missionsInfo.missionToCreate = 1;
        missionsInfo.completedMissions = 0;
        MissionsManager.Instance.Reset();
        GameManager.Instance.Reset();
        // Every potion is recharged. On a full reset all potions lose their created flag, and only
        // those named Tutorial Potion and Rage Potion stay unlocked.
        foreach (var item in potions.list)
        {
            item.Recharge();
            if (!inEvolve)
            {
                item.created = false;
                if(item.potionName == "Tutorial Potion" || item.potionName == "Rage Potion")
                {
                    item.isUnlocked = true;
                }
                else
                {
                    item.isUnlocked = false;
                }
            }
        }
        if (!inEvolve)
        {
            GameCenterManager.Instance.Reset();
        }
        // DataManager is reset after the in-memory state, and the badges are rechecked last; the
        // gallery badge is not rechecked here.
        DataManager.Instance.Reset(inEvolve);

        CheckHammerPassives();
        CheckMaterials();
        CheckMissions();
        CheckPotions();
    }

    public void InstantiateNotificationManager()
    {
        // Runs once per registration: the flag is set before the object is created, and the name
        // lookup avoids a second copy when one is already in the scene.
        if (DataManager.Instance.Registered)
        {
            return;
        }
        DataManager.Instance.Registered = true;
        if (GameObject.Find("NotificationsManager") == null)
        {
            Instantiate(notificationsMgr, transform, false);
        }
    }

    #region Coins
    public void CheckCoins()
    {
        // Copies every hidden balance into its displayed one, which also rewrites all four labels.
        CheckGold();
        CheckGems();
        CheckTickets();
        CheckTokens();
    }
    public void AddGold(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        // Only the displayed balance changes here; the saved amount grows only through
        // AddHiddenGold.
        goldAnim.SetTrigger("NewWeapon");
        // A sum that would overflow to infinity or become NaN leaves gold unchanged; e.g. 3e38 +
        // 1e38 exceeds float.MaxValue, so it is dropped.
        gold = (float.IsInfinity(gold + amount)||float.IsNaN(gold + amount)) ? gold : gold + amount;
        OnGoldEarned.Invoke();
    }
    public bool RemoveGold(float amount)
    {
        // Zero, negative and more-than-displayed amounts are refused. The result depends only on
        // the displayed balance: hidden gold is lowered too when it covers the amount, but a
        // shortfall there does not make this return false.
        if (gold < amount || amount <= 0)
        {
            return false;
        }
        gold -= amount;
        RemoveHiddenGold(amount);
        OnGoldUsed.Invoke();
        return true;
    }
    public void AddHiddenGold(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        hidden_gold = (float.IsInfinity(hidden_gold + amount) || float.IsNaN(hidden_gold + amount)) ? hidden_gold : hidden_gold + amount;
    }
    private bool RemoveHiddenGold(float amount)
    {
        // Unlike RemoveGold, an amount of zero passes here and returns true.
        if (hidden_gold < amount || amount < 0)
        {
            return false;
        }
        hidden_gold -= amount;
        return true;
    }
    private void CheckGold()
    {
        gold = hidden_gold;
    }
    public void AddGems(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        // Besides the sound and animation, the potions screen's UI is refreshed whenever a
        // PotionsManager exists.
        AudioManager.Instance.Play("AddGold", false, false);
        gemsAnim.SetTrigger("NewWeapon");
        gems += amount;
        if (PotionsManager.Instance != null)
        {
            PotionsManager.Instance.UpdateUI();
        }
    }
    public bool RemoveGems(float amount)
    {
        // Zero is accepted here and returns true, unlike RemoveGold; the same holds for tickets
        // and tokens.
        if (gems < amount || amount < 0)
        {
            return false;
        }
        gems -= amount;
        RemoveHiddenGems(amount);
        return true;
    }
    public void AddHiddenGems(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        hidden_gems += amount;
    }
    private bool RemoveHiddenGems(float amount)
    {
        if (hidden_gems < amount || amount < 0)
        {
            return false;
        }
        hidden_gems -= amount;
        return true;
    }
    private void CheckGems()
    {
        gems = hidden_gems;
    }
    public void AddTickets(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        // Like AddTokens, this only animates and raises the displayed balance; the saved amount
        // grows through AddHiddenTickets.
        ticketsAnim.SetTrigger("NewWeapon");
        tickets += amount;
    }
    public bool RemoveTickets(float amount)
    {
        if (tickets < amount || amount < 0)
        {
            return false;
        }
        tickets -= amount;
        RemoveHiddenTickets(amount);
        return true;
    }
    public void AddHiddenTickets(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        hidden_tickets += amount;
    }
    private bool RemoveHiddenTickets(float amount)
    {
        if (hidden_tickets < amount || amount < 0)
        {
            return false;
        }
        hidden_tickets -= amount;
        return true;
    }
    private void CheckTickets()
    {
        tickets = hidden_tickets;
    }
    public void AddTokens(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        tokensAnim.SetTrigger("NewWeapon");
        tokens += amount;
    }
    public bool RemoveTokens(float amount)
    {
        if (tokens < amount || amount < 0)
        {
            return false;
        }
        tokens -= amount;
        RemoveHiddenTokens(amount);
        return true;
    }
    public void AddHiddenTokens(float amount)
    {
        if (amount <= 0)
        {
            return;
        }
        hidden_tokens += amount;
    }
    private bool RemoveHiddenTokens(float amount)
    {
        if (hidden_tokens < amount || amount < 0)
        {
            return false;
        }
        hidden_tokens -= amount;
        return true;
    }
    private void CheckTokens()
    {
        tokens = hidden_tokens;
    }
    #endregion

    #region UI

    /// <summary>
    /// Recomputes all five menu badges; Reset refreshes only four of them and leaves the gallery
    /// badge as it was.
    /// </summary>
    public void CheckAll()
    {
        CheckHammerPassives();
        CheckMaterials();
        CheckMissions();
        CheckPotions();
        CheckGallery();
    }
    public void CheckHammerPassives()
    {
        // Every badge check hides its badge while the tutorial is active.
        if (!TutorialManager.Instance.isActive)
        {
            foreach (var item in blacksmith.passives)
            {
                if (item.unlocked && !item.created)
                {
                    hammerAlert.SetActive(true);
                    return;
                }
            }
            // The evolution part shows once phase + 1 reaches five times the level: level 1 from
            // phase 4, level 2 from phase 9.
            if (!evolution.created && (evolution.lvl * 5) <= phase + 1)
            {
                hammerAlert.SetActive(true);
                return;
            }
        }
        hammerAlert.SetActive(false);
        return;
    }
    public void CheckPotions()
    {
        if (!TutorialManager.Instance.isActive)
        {
            foreach (var item in potions.list)
            {
                // A potion counts when it is unlocked but not yet created, unless its name matches
                // the excluded one.
                if (item.isUnlocked && !item.created && item.name != "TutorialPotion")
                {
                    potionsAlert.SetActive(true);
                    return;
                }
            }
        }
        potionsAlert.SetActive(false);
    }
    public void CheckMissions()
    {
        if (!TutorialManager.Instance.isActive)
        {
            foreach (var item in currentMissions)
            {
                // A mission counts as new when its sub-type is not None and it is not yet created.
                if (item.subType != Mission.SubType.None && !item.created)
                {
                    missionsAlert.SetActive(true);
                    return;
                }
            }
        }
        missionsAlert.SetActive(false);
    }
    public void CheckMaterials()
    {
        if (!TutorialManager.Instance.isActive)
        {
            // Checks materials 0 through phase + 1, one beyond the current phase; phase 2 looks at
            // indices 0 to 3.
            for (int i = 0; i < phase + 2; ++i)
            {
                Material material = materialsInfo.materials[i];
                if (!material.created)
                {
                    materialAlert.SetActive(true);
                    return;
                }
            }
            if (phase > 3 || evolution.lvl > 1)
            {
                for (int i = 0; i < materialsInfo.specialMaterials.Count; ++i)
                {
                    SpecialMaterial special = materialsInfo.specialMaterials[i];
                    // A special material raises the badge only when it is not yet created or not
                    // unlocked, and its date limits report a discount.
                    if (!special.created || !special.specialUnlocked)
                    {
                        if (special.dateLimits.HasDiscount)
                        {
                            materialAlert.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        materialAlert.SetActive(false);
    }
    /// <summary>
    /// A material is flagged when it has an unopened common or rare weapon, or an unopened
    /// legendary once no rare is still locked.
    /// </summary>
    public void CheckGallery()
    {
        bool isRarityToSee = false;
        bool isSpecialMaterialToSee = false;
        if (!TutorialManager.Instance.isActive)
        {
            // Walks materials 0 through phase inclusive and recomputes each toSee flag from
            // scratch; while the tutorial is active, the flags keep their old values.
            for (int i = 0; i <= phase; ++i)
            {
                List<Weapon> weapons = materialsInfo.materials[i].weapons;

                List<Weapon> listFound = weapons.FindAll(x => (x.rarity == Weapon.Rarity.Common || x.rarity == Weapon.Rarity.Rare) && !x.created);
                materialsInfo.materials[i].toSee = false;

                if (listFound.Count > 0)
                {
                    if (!isRarityToSee)
                    {
                        isRarityToSee = true;
                    }
                    materialsInfo.materials[i].toSee = true;
                    continue;
                }
                else
                {
                    // Reached only when no common or rare weapon in this material is unopened.
                    Weapon found = weapons.Find(x => (x.rarity == Weapon.Rarity.Legendary && !x.created));
                    if (found != null)
                    {
                        // rare is null when no rare weapon is still locked, including when the
                        // material has no rare weapons at all.
                        Weapon rare = weapons.Find(x => (x.rarity == Weapon.Rarity.Rare && !x.unlocked));
                        if(rare == null)
                        {
                            if (!isRarityToSee)
                            {
                                isRarityToSee = true;
                            }
                            materialsInfo.materials[i].toSee = true;
                            continue;
                        }
                    }
                }
            }
        }

        galleryAlert.SetActive(isRarityToSee || isSpecialMaterialToSee);
    }
    /// <summary>
    /// These getters report the badge state left by the last check; they do not evaluate anything
    /// again.
    /// </summary>
    public bool HammerAlert()
    {
        return hammerAlert.activeSelf;
    }
    public bool GalleryAlert()
    {
        return galleryAlert.activeSelf;
    }
    public bool MaterialsAlert()
    {
        return materialAlert.activeSelf;
    }
    public bool PotionsAlert()
    {
        return potionsAlert.activeSelf;
    }
    public bool MissionsAlert()
    {
        return missionsAlert.activeSelf;
    }
    #endregion
}
