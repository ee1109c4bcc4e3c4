/*
 * Runs the forge screen. Each smash, from a tap, the autoClick flag or the blacksmith's auto-smash
 * timer, goes to whatever is on the anvil: it damages the material, sells or stores a finished
 * weapon, or hits a weapon under repair. When a material's health runs out, a weapon is rolled
 * from that material's list, either newly unlocked or repeated, and a new material follows once
 * the weapon has been handled. Materials, the blacksmith and the selected mission come from
 * GlobalManager in GetGlobalInfo, so StartGameManager must run before any material or weapon is
 * created. Boss and repair missions replace this loop and report progress through missionEvent to
 * the mission's reward update until the mission time slider fills or the mission completes; the
 * mission object is written back to GlobalManager when a mission ends and on destroy.
 */
using ValdaTro;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[TutorialClass]
public class GameManager : MonoBehaviour
{
	//Public objects 
	public bool autoClick = false;

    /// <summary>
    /// Copied from the game center controller at the end of each Update, so the Escape check reads
    /// the value from the previous frame.
    /// </summary>
    private bool wasGameCenterPanelHiden = true;

    //Private
    private bool onMission = false;

    /// <summary>
    /// Starts as an empty Mission, so code tests subType against None rather than relying on null;
    /// it is replaced by a new empty Mission when a mission is cleared.
    /// </summary>
    private Mission missionSelected = new Mission();

    /// <summary>
    /// Raised when a mission material breaks or a repair finishes; GetGlobalInfo subscribes
    /// UpdateMissionReward, which hands the data to the selected mission.
    /// </summary>
    public event WeaponMadeDelegate missionEvent;

	//Control the material displayer and selector
	private MaterialController currentMaterialController;
    /// <summary>
    /// Material data for the piece on the anvil; its phase is compared with GlobalManager's
    /// selected material and phase to decide whether the spawned instance can be reused.
    /// </summary>
    private Material currentMaterial;
	private Materials materials;
	public Slider currentMaterialHealthSlider;

	//Sliders UI
	public RectTransform healthSlider;
	public Slider missionTimeSlider;
	public GameObject timeSlider;
	public Slider extasisSlider;
	public Slider repairSlider;
	/// <summary>
	/// Taken from repairSlider in Start and asked for the repair bar position on every repair hit.
	/// </summary>
	private RepairSliderController repairSliderCont;

	public TextMeshProUGUI healthText;

    /// <summary>
    /// The spawned material object; it is hidden, not destroyed, when its health runs out, and
    /// CreateNewMaterial reactivates it while the selected material stays the same.
    /// </summary>
    private GameObject visibleMaterialInstance;

    //Control the weapon Controller
    private Weapon currentWeapon;
    /// <summary>
    /// Set when a forged weapon spawns; after the DestroyImmediate in SellWeapon Unity compares it
    /// equal to null, which keeps CheckWeapon from selling the same weapon twice.
    /// </summary>
    private WeaponController currentWeaponController;
	private Animator currentWeaponAnimator;
    public Transform SpawnPoint;

	public Warehouse warehouse;
    /// <summary>
    /// The weapon being repaired in a repair mission; replaced after each finished repair and
    /// destroyed by CheckWeapon if still present.
    /// </summary>
    private WeaponController currentWeaponToRepairController;
    private Material currentWeaponToRepairMaterial;


    //Shorcut direct to blacksmith, not have to become all time to global
    private BlackSmith blacksmith;

	//Extasis modifier
	[SerializeField]
	private Animator extasisAnimator;

	//Animation on UI
	[SerializeField]
	private Animator extasisHUDAnimator;

    /// <summary>
    /// Seconds since the last smash; Update plays a sound and restarts the count once it passes 30.
    /// </summary>
    private float timeWithoutSmash = 0;

    /// <summary>
    /// Moment the current material or repair weapon appeared; the seconds elapsed since then travel
    /// with each mission event.
    /// </summary>
    private DateTime time;

    //Text
    public TextMeshProUGUI phaseText;
    public TextMeshProUGUI missionsCompletedText;
    public TextMeshProUGUI missionsMaxText;
	
	[SerializeField]
    private Transform potionsContainer;
    [SerializeField]
    private Transform dmgTextsContainer = null;
	[SerializeField]
    private Transform dmgCritickTextsContainer = null;
	[SerializeField]
	private Button abortBossMissionButton;

    public Alerter alerter;
    public Button automaticButton;

    public Transform coinSpawnPoint;
    public Transform gemSpawnPoint;

	public GameObject exitPanel;


    /// <summary>
    /// Pool of damage pop-up texts built in Start with 15 entries; SmashMaterial pulls one per hit
    /// into the normal or critical container.
    /// </summary>
    private ObjectPool popTexts;

    #region Singleton pattern

    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own object in Awake.
    /// </summary>
    public static GameManager Instance { get; private set; }

    private void Awake()
	{
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy (gameObject);
			Debug.LogWarning ("GameManager ya instanciado");
		}
	}

    #endregion

    #region Unity methods
    // Use this for initialization
    private void Start()
    {
        // Order matters: StartGameManager loads the materials and blacksmith that
        // CreateNewMaterial and the InExtasis call read, and the pop-up pool must exist before the
        // first smash reaches SmashMaterial.
        warehousePanel.sizeDelta = new Vector2(warehousePanel.sizeDelta.x, 214f);
        Destroy(automaticButton.gameObject);
        StartGameManager();
        CreateNewMaterial(true);
        SetPotionsGameUI();
        popTexts = new ObjectPool("TextContainer", dmgTextsContainer, 15, true);
        InExtasis(blacksmith.inExtasis);
        repairSliderCont = repairSlider.GetComponent<RepairSliderController>();
    }

    /// <summary>
    /// Refreshes mission state from GlobalManager and rebuilds the sliders. A stored mission that
    /// is already completed or ended is swapped for an empty one, so only a live mission brings up
    /// the mission UI; the repair slider shows only in a repair mission and the extasis slider
    /// takes its place otherwise.
    /// </summary>
    public void StartGameManager()
    {
        GetGlobalInfo();
        UpdateExtasisUI();
        UpdatePhaseUI();
        if (missionSelected.subType != Mission.SubType.None)
        {
            if (missionSelected.completed || missionSelected.ended)
            {
                missionSelected = new Mission();
            }
        }
        repairSlider.gameObject.SetActive(missionSelected.subType == Mission.SubType.Repair);
        extasisSlider.gameObject.SetActive(!repairSlider.IsActive());
        MissionUI(missionSelected);
        warehouse.UpdateUI();      
    }

	void OnDestroy()
	{
		// A second instance destroyed in Awake holds no mission of its own to store.
		if (Instance == this)
			SaveGlobalInfo();
    }
    // Update is called once per frame
    private void Update()
    {
        timeWithoutSmash += Time.deltaTime;

        if (timeWithoutSmash > 30f)
        {
            AudioManager.Instance.Play(AudioManager.cof);
            timeWithoutSmash = 0;
        }

		// Automatic smashes pass the same CanSmash test as taps; when autoClick is off, the
		// blacksmith's timer is given the frame time every frame.
		if (autoClick || blacksmith.CanAutoSmash(Time.deltaTime)) {
			if (CanSmash ()) {
				Smash ();
			}
		}

        // The extasis slider is driven by LoseExtasisPerSecond only while in extasis or while no
        // forged weapon is on the anvil; at other times only smashes move it.
        if (blacksmith.inExtasis || currentWeaponController == null)
            extasisSlider.value = blacksmith.LoseExtasisPerSecond(Time.deltaTime);

        UpdateTimeSliderUI();

        // Escape toggles the exit panel only when no panel object is loaded and the game center
        // panel was hidden last frame; with any other loaded object except the spin panel clone it
        // returns to the game panel and closes the exit panel; while the spin panel is loaded it
        // does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {         
            if (!ObjectLoader.Instance.objectLoaded && wasGameCenterPanelHiden)
            {
                bool active = !exitPanel.activeSelf;
                exitPanel.SetActive(active);
            }
            else if (ObjectLoader.Instance.objectLoaded && ObjectLoader.Instance.objectLoaded.name != "SpinPanel(Clone)")
            {
                ObjectLoader.Instance.LoadSceneObject("GamePanel");
                exitPanel.SetActive(false);
            }
        }
        if (GameCenterManager.Instance.GameCenterController != null)
        {
            wasGameCenterPanelHiden = GameCenterManager.Instance.GameCenterController.IsGameCenterPanelHiden();
        }
    }
    #endregion

    public void QuitApplication()
    {   
        if(DataManager.Instance.Registered)
        {
            
            // For a registered player, schedules a notification before quitting whose delay is the
            // blacksmith's workedTime times 3600, floored; a workedTime of 2.5 gives 9000.
            NotificationsManager.Instance.SendNotification("Medieval Clicker", "Job done! Loads of gold are waiting for you!", Mathf.FloorToInt(GlobalManager.Instance.blacksmith.workedTime * 3600f), NotificationsManager.NotificationID.TRABAJO_TERMINADO);
        }
        Application.Quit();
    }

    /// <summary>
    /// Seconds after each smash before CanSmash is true again; SmashCooldown restores the flag
    /// through Invoke.
    /// </summary>
    public float smashCooldown = 0.1f;
    private bool canSmash = true;

    #region Game Mechanic

    /// <summary>
    /// Targets are checked in order: a visible material takes the damage, a finished weapon is sold
    /// or given the warehouse trigger, and in a repair mission the repair weapon is hit. Critical
    /// hits fire OnSmashCritick instead of OnSmash.
    /// </summary>
    public void Smash(bool isUser = false)
    {
        // A tap obeys the cooldown and the blocks that the automatic smashes check in Update.
        if (isUser && !CanSmash())
            return;

        // Only taps call ResetAutoSmash on the blacksmith.
        if(isUser)
            blacksmith.ResetAutoSmash();

        float dmgOnThisSmash = 0;

        // GetHammerDamage fills the damage through the ref argument and returns whether the hit is
        // critical.
        bool critico = blacksmith.GetHammerDamage(ref dmgOnThisSmash);

        if (critico)
        {
            OnSmashCritick.Invoke();
        }
        else
        {
            OnSmash.Invoke();  
        }
     

        // The cooldown starts before a target is chosen, so a smash that finds nothing still waits
        // out the cooldown.
        canSmash = false;
        Invoke("SmashCooldown", smashCooldown);

		//If materials is active
		if (visibleMaterialInstance != null && visibleMaterialInstance.activeInHierarchy) {

			SmashMaterial (dmgOnThisSmash, critico);

		} else if (currentWeaponController != null && currentWeaponController.CanSellWeapon ()) {

			if (CanSellWeapon ()) {

				SellWeapon ();

			} else {

				// While the warehouse can still take weapons, the weapon only receives the
				// warehouse trigger here.
				if (currentWeaponAnimator != null)
					currentWeaponAnimator.SetTrigger ("warehouse");
			}
		}
		else if (missionSelected != null && missionSelected.subType == Mission.SubType.Repair)
        {
			SmashWeaponToRepair();
        }

        // Any smash resets the idle counter, including one that found no target.
        timeWithoutSmash = 0;
	}

    [TutorialEvent]
    public UnityEvent OnSmash;
    public UnityEvent OnSmashCritick;
    
    private void SmashMaterial(float dmgOnThisSmash, bool critico)
    {
        // Critical hits show their number in a separate container.
        Transform container = critico ? dmgCritickTextsContainer : dmgTextsContainer;

        var popUpText = popTexts.GetPooledObject(container).GetComponent<PopUpTextAnimation>();

        popUpText.SetDamage(dmgOnThisSmash, critico);

        // Moving the pulled text to last sibling draws it over earlier pop-ups in the same
        // container.
        popUpText.transform.SetAsLastSibling();

        // Bonus drops roll only outside the tutorial and outside missions. The rare roll succeeds
        // on 0.05 % of smashes: 37.5 % (1.5 in 4) give a gold stone worth 20 times
        // SellPhaseMultiplier for the last phase material, and the rest give 10 to 15 gems, both
        // as video gifts. Failing that, a 0.025 % basic roll gives 2 or 3 gems or 5 times the
        // gold, half and half. Tickets roll separately at 0.05 % divided by owned tickets plus
        // one, so 3 tickets give 0.0125 %.
        if (!TutorialManager.Instance.isActive)
        {
            //Rare Gems
            if (missionSelected == null || missionSelected.subType == Mission.SubType.None)
            {
                if (UnityEngine.Random.Range(0f, 100f) < 0.05f)
                {
                    if (UnityEngine.Random.Range(0f, 4f) < 1.5f)
                    {
                        CoinSpawner.Stone(() =>
                        {
                            int phase = GlobalManager.Instance.phase;
                            float gold = Equations.Merchant.SellPhaseMultiplier(GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial().levelPassiveSell, phase);
                            gold *= 20f;
                            GiftCenter.Instance.GiftGoldVideo(gold);
                        }, true);
                    }
                    else
                        CoinSpawner.Stone(() => GiftCenter.Instance.GiftGemsVideo(UnityEngine.Random.Range(10, 16)), false);
                }

                //Basic Gems
                else if (UnityEngine.Random.Range(0f, 100f) < 0.025f)
                {
                    if (UnityEngine.Random.Range(0, 4) < 2)
                    {
                        CoinSpawner.Stone(() => GiftCenter.Instance.GiftGems(UnityEngine.Random.Range(2, 4)), false);
                    }
                    else
                    {
                        CoinSpawner.Stone(() =>
                        {
                            int phase = GlobalManager.Instance.phase;
                            float gold = Equations.Merchant.SellPhaseMultiplier(GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial().levelPassiveSell, phase);
                            gold *= 5f;
                            GiftCenter.Instance.GiftGold(gold);
                        }, true);
                    }
                }

                //Tickets
                if (UnityEngine.Random.Range(0f, 100f) < 0.05f / (GlobalManager.Instance.tickets + 1))
                {
                    CoinSpawner.Tickets(1);
                }
            }            
        }

        //Destroy if health is <= 0
        if (currentMaterialController.Healing (dmgOnThisSmash)) {
			// When Healing reports the material broken, the object is hidden. In a boss mission no
			// weapon is forged and the abort button is hidden; otherwise the weapon roll starts.
			visibleMaterialInstance.SetActive (false);

            if (missionSelected != null && missionSelected.subType == Mission.SubType.Boss)
            {
				abortBossMissionButton.gameObject.SetActive (false);
			}
            else
            {
                //Check to see if can create a new weapon
                CreateNewWeapon();
            }

            if (missionSelected != null && missionSelected.subType != Mission.SubType.None)
            {
                // Elapsed seconds since the material appeared go with the mission event.
                TimeSpan timeElapsed = DateTime.Now.Subtract(time);

                // missionEvent must have a subscriber here. GetGlobalInfo adds UpdateMissionReward whenever a
                // mission is loaded.
                missionEvent(new MissionEventData(currentMaterial, 0, GlobalManager.Instance.phase, (float)timeElapsed.TotalSeconds));

                // If the boss mission is still open, UpdateMissionUI blocks again and
                // BossMissionUI spawns another next-phase material; a completed mission returns
                // early there.
                UpdateMissionUI(missionSelected);
            }
        }
        // Every material hit adds extasis, whether or not the material broke.
        extasisSlider.value = blacksmith.GainExtasis();
    }

    /// <summary>
    /// Each hit passes the repair bar position to the weapon. When it reports repaired, the event
    /// carries the elapsed seconds and the weapon is destroyed; an open mission gets a fresh repair
    /// weapon and a reset bar, while a completed one stops the bar and swaps the sliders back.
    /// CreateNewMaterial returns at once while the mission is still selected, so the material
    /// returns when UpdateTimeSliderUI clears the mission.
    /// </summary>
    private void SmashWeaponToRepair()
    {
        if (currentWeaponToRepairController.Repaired(repairSliderCont.DetectRepairBar()))
        {
            TimeSpan timeElapsed = DateTime.Now.Subtract(time);

            missionEvent(new MissionEventData((float)timeElapsed.TotalSeconds, true));

            DestroyImmediate(currentWeaponToRepairController.gameObject);
            if (!missionSelected.completed)
            {
                CreateWeaponToRepair();
                repairSliderCont.ResetSlider();
            }
            else
            {
                CreateNewMaterial(true);
                repairSliderCont.StopSliderMovement();
                repairSlider.gameObject.SetActive(false);
                extasisSlider.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Legendary weapons bring no payment here. Normal materials pay the gold from
    /// GetGoldWeaponValue; special materials pay tokens equal to levelPassiveSell times the
    /// weapon's priceMultiplier, rounded, so 12 and 1.25 give 15. Pass false when the caller
    /// creates the next material itself, as CheckWeapon does, so the material is not created twice.
    /// </summary>
    public void SellWeapon(bool createNewMaterial = true)
    {
		if (currentWeapon.rarity != Weapon.Rarity.Legendary)
        {

            //Check if the older Mat its a specialMat and calculate gold or dd special coins if it its also a specialMat
            Material mat = currentMaterial.isSpecial ? materials.GetLastPhaseMaterial() : currentMaterial;

            float goldEarned = materials.GetGoldWeaponValue (mat, currentWeapon);

            if (!currentMaterial.isSpecial)
                CoinSpawner.Gold(goldEarned);
            else
                CoinSpawner.Tokens(Mathf.Round(currentMaterial.levelPassiveSell * currentWeapon.priceMultiplier));//dummy spawn at specialMat spawnPoint
		}

        DestroyImmediate(currentWeaponController.gameObject);

        if (createNewMaterial) 
            CreateNewMaterial();

		OnWeaponSell.Invoke();
    }

	/// <summary>
	/// Stores the weapon's type and its gold value for the current material in the warehouse.
	/// </summary>
	public void AddWeaponToWarehouse()
	{
		float goldEarned = materials.GetGoldWeaponValue (currentMaterial, currentWeapon);

		warehouse.AddWeapon(currentWeapon.type, goldEarned);
	}

	/// <summary>
	/// True when the warehouse is off or cannot take another weapon; a weapon goes to the warehouse
	/// only when it is active and has room.
	/// </summary>
	public bool CanSellWeapon()
	{
		return !warehouse.active || (warehouse.active && !warehouse.CanAddWeapon());
	}

    void SmashCooldown()
    {
        canSmash = true;
    }
    /// <summary>
    /// Smashing needs the cooldown to have passed and Blocker not to be stopping smashes.
    /// </summary>
    public bool CanSmash()
    {
        return canSmash && !Blocker.stopSmashAndExtasis;
    }

	/// <summary>
	/// Sparks need material data and an active material controller.
	/// </summary>
	public void CreateSparks()
	{
		if (currentMaterial != null && currentMaterialController != null && currentMaterialController.gameObject.activeSelf)
			currentMaterialController.CreateSparks ();
	}

    #endregion

	/// <summary>
	/// Returns when a mission other than repair is selected. Picks one unlocked weapon of the
	/// selected material at random and sets its repair health from
	/// currentMaterialHealthSlider.maxValue, which RepairMissionUI sets to the hits required
	/// beforehand. It then restarts the mission clock and the repair bar.
	/// </summary>
	public void CreateWeaponToRepair()
	{
		if (missionSelected != null && missionSelected.subType != Mission.SubType.Repair)
			return;

		//Turn off instance
		if (visibleMaterialInstance != null && visibleMaterialInstance.activeInHierarchy) {
			visibleMaterialInstance.SetActive(false);
		}

        List<Weapon> weaponstoPick = new List<Weapon>();

        foreach (Weapon w in GlobalManager.Instance.materialsInfo.GetSelectedMaterial().weapons)
        {
            if (w.unlocked)
                weaponstoPick.Add(w);
        }

        //Random Weapon select
        int weaponToSpawnIndex = UnityEngine.Random.Range(0, weaponstoPick.Count);

		// Instantite the weapon to forge
		GameObject weaponToSpawn = ObjectLoader.LoadWeaponObject(weaponstoPick[weaponToSpawnIndex].prefabName);
        currentWeaponToRepairController = Instantiate(weaponToSpawn, SpawnPoint, false).GetComponent<WeaponController>();

        currentWeaponToRepairController.SetRepairHealth(currentMaterialHealthSlider.maxValue);

        time = DateTime.Now;

        repairSliderCont.StartSliderMovement();
    }
    /// <summary>
	/// Creates the new material.
	/// </summary>
    public void CreateNewMaterial(bool checkForWeapons = true)
    {
        // Any selected mission, including a finished one not yet cleared, stops the normal
        // material from being created.
        if (missionSelected != null && missionSelected.subType != Mission.SubType.None)  
            return;
        
        //Check if the current weapons are sold or to placed in storage
        if(checkForWeapons)
		    CheckWeapon();

		// Switching the selected material destroys the old instance so a new prefab loads below,
		// and records the current phase in passiveSell's dummyMaterial.
		if (currentMaterial != null && currentMaterial.phase != GlobalManager.Instance.materialSelected) {
			DestroyImmediate (visibleMaterialInstance);
			GlobalManager.Instance.materialsInfo.passiveSell.dummyMaterial = GlobalManager.Instance.phase;
		}

		// The warehouse opens only while the player forges the current phase's material.
		warehouse.opened = GlobalManager.Instance.materialSelected == GlobalManager.Instance.phase;

		if (visibleMaterialInstance == null) {
			currentMaterial = GlobalManager.Instance.materialsInfo.GetSelectedMaterial ();

			// Instantite the material to forge
			GameObject materialToSpawn = ObjectLoader.LoadMaterialObject (currentMaterial.prefabName);
			visibleMaterialInstance = Instantiate (materialToSpawn, SpawnPoint, false);
			visibleMaterialInstance.transform.position = SpawnPoint.position;
			currentMaterialController = visibleMaterialInstance.GetComponent<MaterialController> ();
		} else {
			visibleMaterialInstance.transform.position = SpawnPoint.position;
			visibleMaterialInstance.SetActive (true);
		}

		// Special materials take their base health figures from the last phase material.
		Material mat = currentMaterial.isSpecial ? materials.GetLastPhaseMaterial() : currentMaterial;

        // index ends as the unlocked-weapon count minus one, floored at 0, so each unlocked weapon
        // after the first adds healthPerWeapon: with 3 unlocked, health = health + 2 ×
        // healthPerWeapon.
        int index = -1;

        foreach(Weapon weapon in currentMaterial.weapons)
        {
            if (weapon.unlocked)
                index++;      
        }

        index = (index == -1) ? 0 : index;

        float health = mat.health + (mat.healthPerWeapon * index);
        float healthRecover = mat.healthRecover;
        // This local time is the material's timeToWait for SetHealth; the field of the same name
        // is set through this.time below.
        float time = mat.timeToWait;

        if (currentMaterial.isSpecial)
        {
            // For special materials those figures are replaced: health is 8 times the blacksmith's
            // first passive value and recovery a quarter of that, so a value of 50 gives 400
            // health and 100 recovery.
            health = blacksmith.passives[0].Value() * 8;

            healthRecover = health / 4;
        }

        currentMaterialController.SetHealth(health, healthRecover, time);

        // Read by CreateWeaponToRepair as the repair health, as well as by the health bar.
        currentMaterialHealthSlider.maxValue = currentMaterialController.maxHealth;

		this.time = DateTime.Now;

        // Forging an older phase's material with the warehouse active calls ChangeGameMode, which
        // runs the warehouse's ActivateOrDeactivate.
        if(warehouse.active && currentMaterial.phase < GlobalManager.Instance.phase)
        {
            ChangeGameMode();
        }
    }

    /// <summary>
    /// Used by the boss mission. It loads the material of the phase after GlobalManager's phase,
    /// with health scaled by multiplier and rounded to two decimals: 10 × 1.2347 = 12.347 becomes
    /// 12.35. It returns without change while a next-phase material is already visible. CheckWeapon
    /// runs first so a finished weapon is sold or stored before the old instance is destroyed.
    /// </summary>
    public void SpawnNextMaterial(float multiplier)
    {
        if (currentMaterial != null && visibleMaterialInstance.activeInHierarchy && currentMaterial.phase > GlobalManager.Instance.phase)
        {
            return;
        }
       
            
        CheckWeapon();

        int newPhase = GlobalManager.Instance.phase + 1;

        DestroyImmediate(visibleMaterialInstance);

        currentMaterial = GlobalManager.Instance.materialsInfo.materials[newPhase];

        GameObject materialToSpawn = ObjectLoader.LoadMaterialObject(currentMaterial.prefabName);

        visibleMaterialInstance = Instantiate(materialToSpawn, SpawnPoint, false);

        currentMaterialController = visibleMaterialInstance.GetComponent<MaterialController>();

        currentMaterialController.transform.position = SpawnPoint.position;

        currentMaterialController.SetHealth(Mathf.Round(currentMaterial.health * multiplier * 100)/100, currentMaterial.healthRecover, currentMaterial.timeToWait);

        currentMaterialHealthSlider.maxValue = currentMaterialController.maxHealth;

        time = DateTime.Now;
    }

    /// <summary>
    /// Destroys a material instance that is still showing; Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    private void CheckMaterial()
    {
        //Destroy the previous instance because it has not been FINISHED!!
        if (currentMaterial != null && visibleMaterialInstance.activeInHierarchy)
            Destroy(visibleMaterialInstance);
    }

    [TutorialEvent]
    public UnityEvent OnCreateNewWeapon;
    /// <summary>
    /// Rolls the next weapon for the current material. The tier is the lowest with locked weapons,
    /// checked common, then rare, then legendary. The tier's initial probability applies while
    /// weaponsWithoutUnlock is below materialsToFinalProbability and its final probability after
    /// that; the threshold is halved when exactly two commons or one rare remain locked. With a
    /// threshold of 10 and two locked commons, 4 misses still use the initial chance and 5 use the
    /// final one.
    /// </summary>
    private void CreateNewWeapon()
    {
        // Stays -1 only when no weapon of any tier is locked, which marks the material completed
        // below.
        int percentage = -1;

        Weapon.Rarity rarity;
        List<Weapon> lockedWeapons = new List<Weapon>();

        //Rare chance
        if (!currentMaterial.isCompleted)
        {
            rarity = Weapon.Rarity.Common;

            //Busco todas las armas no desbloqueadas que sean de este mismo tipo
            foreach (Weapon w in currentMaterial.weapons)
            {
                if (w.rarity == Weapon.Rarity.Common && !w.unlocked)
                    lockedWeapons.Add(w);
            }


            if (lockedWeapons.Count != 0)
            {
                SpawnProbability probability = currentMaterial.weaponsProbabilities.Find(x => x.rarity == Weapon.Rarity.Common);

                if (currentMaterial.weaponsWithoutUnlock < (lockedWeapons.Count == 2 ? 0.5f : 1f) * probability.materialsToFinalProbability)
                    percentage = probability.initialProbability;
                else
                    percentage = probability.finalProbability;
            }
            else
            {
                rarity = Weapon.Rarity.Rare;
                //Busco todas las armas no desbloqueadas que sean de este mismo tipo
                foreach (Weapon w in currentMaterial.weapons)
                {
                    if (w.rarity == Weapon.Rarity.Rare && !w.unlocked)
                        lockedWeapons.Add(w);
                }

                if (lockedWeapons.Count != 0)
                {
                    SpawnProbability probability = currentMaterial.weaponsProbabilities.Find(x => x.rarity == Weapon.Rarity.Rare);

                    if (currentMaterial.weaponsWithoutUnlock < (lockedWeapons.Count == 1 ? 0.5f : 1f) * probability.materialsToFinalProbability)
                        percentage = probability.initialProbability;
                    else
                        percentage = probability.finalProbability;
                }
                else
                {
                    rarity = Weapon.Rarity.Legendary;
                    //Busco todas las armas no desbloqueadas que sean de este mismo tipo
                    foreach (Weapon w in currentMaterial.weapons)
                    {
                        if (w.rarity == Weapon.Rarity.Legendary && !w.unlocked)
                            lockedWeapons.Add(w);
                    }
                    //Si no tengo armas no desbloqueadas cojo una ya obtenida
                    if (lockedWeapons.Count != 0)
                    {
                        SpawnProbability probability = currentMaterial.weaponsProbabilities.Find(x => x.rarity == Weapon.Rarity.Legendary);

                        if (currentMaterial.weaponsWithoutUnlock < probability.materialsToFinalProbability)
                            percentage = probability.initialProbability;
                        else
                            percentage = probability.finalProbability;
                    }
                }
            }

            // Random.Range(0, 100) gives 0 to 99, so a percentage of 30 unlocks on 30 of 100
            // rolls; 0 never unlocks and falls through to a repeat spawn.
            if (percentage != 0 && UnityEngine.Random.Range(0, 100) < percentage)
            {
                UnlockWeaponOfType(lockedWeapons, rarity);
            }
            else if (percentage == -1)
            {
                // Once completed, later materials skip the roll and only repeat unlocked weapons,
                // each adding to weaponsWithoutUnlock.
                currentMaterial.isCompleted = true;
                SpawnWeaponUnlocked();
                currentMaterial.weaponsWithoutUnlock += 1;
            }
            else
            {
                SpawnWeaponUnlocked();
                currentMaterial.weaponsWithoutUnlock += 1;
            }
        }
        else
        {         
            SpawnWeaponUnlocked();
            currentMaterial.weaponsWithoutUnlock += 1;
        }

        DataManager.Instance.AddWeaponForged();

        // Every forged weapon, new or repeated, rolls master status against the blacksmith's
        // probability in percent.
        currentWeapon.masterWeapon = UnityEngine.Random.Range(0f, 100f) < blacksmith.GetMasterWeaponProbability();

        
    }


    [TutorialEvent]
    public UnityEvent OnPotionEnded;

    [TutorialEvent]
    public UnityEvent OnMissionCompleted;


    /// <summary>
    /// Outside missions it unlocks one random weapon from lockedWeapons, resets the miss counter,
    /// spawns it and queues the unlock notices. Inside a mission it falls back to
    /// SpawnWeaponUnlocked and unlocks nothing.
    /// </summary>
    void UnlockWeaponOfType(List<Weapon> lockedWeapons, Weapon.Rarity rarity)
    {
        if (missionSelected == null || missionSelected.subType == Mission.SubType.None)
        {
            currentMaterial.weaponsWithoutUnlock = 0;

            int weaponSelectedIndex = 0;

            #region Selecting a random random weapon
            weaponSelectedIndex = UnityEngine.Random.Range(0, lockedWeapons.Count);

            lockedWeapons[weaponSelectedIndex].unlocked = true ;

            // Warehouse texts are rebuilt after the unlock flag changes.
            warehouse.CreateTexts();

            currentWeapon = lockedWeapons[weaponSelectedIndex];
            #endregion

            // Instantite the weapon to forge
            GameObject weaponToSpawn = ObjectLoader.LoadWeaponObject(currentWeapon.prefabName);
            currentWeaponController = Instantiate(weaponToSpawn, SpawnPoint, false).GetComponent<WeaponController>();

            currentWeaponController.transform.position = SpawnPoint.position;

			currentWeaponAnimator = currentWeaponController.gameObject.GetComponent<Animator>();

            // When a CollectionManager exists, the game panel is loaded before the unlock notice
            // is queued.
            if (CollectionManager.Instance != null)
            {
                ObjectLoader.Instance.LoadSceneObject("GamePanel");
            }

            OnCreateNewWeapon.Invoke();

            if (currentWeapon.rarity != Weapon.Rarity.Legendary)
            {
                Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Weapon, currentWeapon.type + " Unlocked!", string.Empty, weaponToSpawn.GetComponent<Image>().sprite);

                if (currentMaterial.isSpecial)
                {
                    // Special materials also queue a story message, taken from the info texts at
                    // unlockedWeapons minus one.
                    var sM = currentMaterial as SpecialMaterial;

                    int last = sM.unlockedWeapons - 1;

                    Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Mission, sM.texts.infos[last].title, sM.texts.infos[last].text);
                }
            }
            else
            {
                // Legendary notices pass 10 + 5 × phase as the last argument for a normal material
                // (phase 2 gives 20) and 500 for a special one.
                Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Legendary_Weapon, "Legendary Weapon: \n" + currentWeapon.name, string.Empty, weaponToSpawn.GetComponent<Image>().sprite, true, !currentMaterial.isSpecial ? 10f + 5f * currentMaterial.phase : 500f);

                if (currentMaterial.isSpecial)
                {
                    var sM = currentMaterial as SpecialMaterial;

                    Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Mission, sM.texts.legendary.title, sM.texts.legendary.text);
                }
            }

            GlobalManager.Instance.CheckGallery();

            // Fame per unlock is (phase + 1) × 50 for legendary weapons and × 20 for others, so
            // phase 0 gives 50 or 20.
            if (rarity == Weapon.Rarity.Legendary)
            {
                DataManager.Instance.AddLegendaryWeapon();
                AnalyticsHelper.LegendaryUnlocked(GlobalManager.Instance.phase + 1);
                GameCenterManager.Instance.AddFameScore((currentMaterial.phase+1) * 50);
            }
            else
            {
                GameCenterManager.Instance.AddFameScore((currentMaterial.phase+1) * 20);
            }

            DataManager.Instance.AddWeaponUnlock();
        }
        else
        {
            SpawnWeaponUnlocked();
        }
    }

    /// <summary>
    /// Picks a weapon by rejection sampling. A random unlocked non-legendary weapon is accepted
    /// with its rarity's final probability, raised to 100 for rare or common weapons while the
    /// matching potion is active. This repeats for up to 1000 draws; if none is accepted, the last
    /// draw is used. With no unlocked non-legendary weapon, the material's first weapon is unlocked
    /// and spawned as a first-time unlock.
    /// </summary>
    void SpawnWeaponUnlocked()
    {
        List<Weapon> weaponstoPick = new List<Weapon>();

        foreach (Weapon w in currentMaterial.weapons)
        {
            if (w.unlocked && w.rarity != Weapon.Rarity.Legendary)
                weaponstoPick.Add(w);
        }

        //Random Weapon select
        int weaponToSpawnIndex = 0;

        bool firstTime = false;

        if (weaponstoPick.Count != 0)
        {
            bool spawnWeapon = false;

            for (int i = 0; !spawnWeapon && i < 1000; i++)
            {
                weaponToSpawnIndex = UnityEngine.Random.Range(0, weaponstoPick.Count);

                int percentage = currentMaterial.weaponsProbabilities.Find(x => x.rarity == weaponstoPick[weaponToSpawnIndex].rarity).finalProbability;

                if (IsPotionActive("Rare Weapons") && weaponstoPick[weaponToSpawnIndex].rarity == Weapon.Rarity.Rare)
                    percentage = 100;
                else if (IsPotionActive("Common Weapons") && weaponstoPick[weaponToSpawnIndex].rarity == Weapon.Rarity.Common)
                    percentage = 100;

                if (UnityEngine.Random.Range(0, 100) < percentage)
                {
                    spawnWeapon = true;
                }
            }
        }
        else
        {
            firstTime = true;
            currentMaterial.weapons[0].unlocked = true;
            warehouse.CreateTexts();

            weaponstoPick.Add(currentMaterial.weapons[0]);
        }


        //Select a random weapon from list (it will spawn if the probability is favorable)

        currentWeapon = weaponstoPick[weaponToSpawnIndex];

        // Instantite the weapon to forge
        GameObject weaponToSpawn = ObjectLoader.LoadWeaponObject(currentWeapon.prefabName);

        currentWeaponController = Instantiate(weaponToSpawn, SpawnPoint, false).GetComponent<WeaponController>();

        currentWeaponController.transform.position = SpawnPoint.position;

		currentWeaponAnimator = currentWeaponController.gameObject.GetComponent<Animator> ();

        // A first-time unlock gets the same notices, gallery check and (phase + 1) × 20 fame as
        // UnlockWeaponOfType, but only outside missions; a repeat spawn earns (phase + 1) × 3.
        if (firstTime)
        {
            if (missionSelected == null || (missionSelected != null && missionSelected.subType == Mission.SubType.None))
            {
                if (CollectionManager.Instance != null)
                {
                    ObjectLoader.Instance.LoadSceneObject("GamePanel");
                }

                OnCreateNewWeapon.Invoke();
                Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Weapon, currentWeapon.type + " Unlocked!", string.Empty, weaponToSpawn.GetComponent<Image>().sprite);

                if (currentMaterial.isSpecial)
                {
                    var sM = currentMaterial as SpecialMaterial; 

                    int last = sM.unlockedWeapons - 1;

                    Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Mission, sM.texts.infos[last].title, sM.texts.infos[last].text);
                }

                GlobalManager.Instance.CheckGallery();

                GameCenterManager.Instance.AddFameScore((currentMaterial.phase + 1) * 20);
                DataManager.Instance.AddWeaponUnlock();
            }
        }
        else
        {
            GameCenterManager.Instance.AddFameScore((currentMaterial.phase + 1) * 3);
        }
    }

    /// <summary>
    /// Looks the potion up by name in the blacksmith's potionsToDrink list; a missing potion counts
    /// as inactive, and with duplicates the first match decides.
    /// </summary>
    public bool IsPotionActive(string potionName)
    {
        if (GlobalManager.Instance.blacksmith.potionsToDrink.list.Find(x => x.potionName == potionName) != null)
            return GlobalManager.Instance.blacksmith.potionsToDrink.list.Find(x => x.potionName == potionName).isActive;
        else
            return false;
    }

    /// <summary>
    /// Clearing the miss counter sends CreateNewWeapon back to the initial probabilities until the
    /// threshold is reached again.
    /// </summary>
    public void ResetWeaponCounter()
    {
        currentMaterial.weaponsWithoutUnlock = 0;
    }

    /// <summary>
    /// Checks the currentWeapon
    /// </summary>
    private void CheckWeapon()
    {
        // A finished weapon still on the anvil is either sold without creating a material, since
        // the caller does that, or given the warehouse trigger; a leftover repair weapon is
        // destroyed.
        if (currentWeapon != null && currentWeaponController != null)
        {
            if (CanSellWeapon())
                SellWeapon(false);
            else
            {
                if (currentWeaponAnimator != null)
                    currentWeaponAnimator.SetTrigger("warehouse");
            }
        }

        if (currentWeaponToRepairController != null)
        {
            DestroyImmediate(currentWeaponToRepairController.gameObject);
        }
    }

    /// <summary>
    /// Destroys the currentMaterial
    /// </summary>
    public void DestroyAll()
    {
        // Destroys the material and the forged weapon at once without selling; the fields keep
        // pointing at destroyed objects, which Unity compares equal to null.
        if (currentMaterial != null && visibleMaterialInstance != null)
            DestroyImmediate(visibleMaterialInstance);

        if (currentWeapon != null && currentWeaponController != null)
            DestroyImmediate(currentWeaponController.gameObject);
    }

    /// <summary>
    /// Must run before any material is made, since materials and blacksmith are read throughout.
    /// Mission.Copy fills the existing local mission object; removing the handler before adding it
    /// keeps UpdateMissionReward subscribed exactly once however often this runs.
    /// </summary>
    private void GetGlobalInfo()
    {
        materials = GlobalManager.Instance.materialsInfo;
        blacksmith = GlobalManager.Instance.blacksmith;

        if (missionSelected != null && GlobalManager.Instance.missionSelected != null && GlobalManager.Instance.missionSelected.subType != Mission.SubType.None)
        {
            missionSelected.Copy(GlobalManager.Instance.missionSelected);

            missionEvent -= UpdateMissionReward;
            missionEvent += UpdateMissionReward;
        }
    }

    /// <summary>
    /// Passes mission events to the selected mission only while it has a subtype.
    /// </summary>
    void UpdateMissionReward(MissionEventData ev)
    {
        if (missionSelected != null && missionSelected.subType != Mission.SubType.None)
        {
            missionSelected.RewardUpdate(ev);
        }
    }

    /// <summary>
    /// Save the information from the gameManager to the globalManager and those to the saveLoader
    /// </summary>
    public void SaveGlobalInfo()
    {
        // Hands the mission object itself to GlobalManager, so later changes to it show there
        // until missionSelected is replaced.
        GlobalManager.Instance.missionSelected = missionSelected;
    }

    /// <summary>
    /// Clears the warehouse, removes the current objects, then creates a fresh material before
    /// StartGameManager refreshes mission state and UI.
    /// </summary>
    public void Reset()
    {
        warehouse.CreateTexts();
		warehouse.ResetValues (true);
		DestroyAll();

        CreateNewMaterial();
        StartGameManager();
    }

    #region Missions methods

    /// <summary>
    /// Shows the mission timer only for a Day journey mission that is open and not already running.
    /// The health bar shrinks to 24 units to make room for the time slider, which counts up from 0
    /// to timeToBeMade seconds.
    /// </summary>
    void MissionUI(Mission mission)
    {
        //Busca en la mision si la tiene completada entonces llama a una funcion para hacer lo que tenga que hacer
        if (onMission || mission == null || mission.journey != Mission.Journey.Day || mission.subType == Mission.SubType.None || mission.completed)
            return;
        
        HideMissionUI();
        timeSlider.gameObject.SetActive(true);
        healthSlider.sizeDelta = new Vector2(healthSlider.sizeDelta.x, 24);
        missionTimeSlider.value = 0;
        missionTimeSlider.maxValue = mission.timeToBeMade;

        UpdateMissionUI(mission);
    }

    void UpdateMissionUI(Mission m)
    {
        if (m == null || m.completed)
            return;

        // Other subtypes get no setup. Boss and repair missions block play with a message and the
        // count 3, then call their setup method with the mission. Repair missions take energy from
        // the blacksmith first.
        switch (m.subType)
        {
            case Mission.SubType.Boss:
                Blocker.BlockForMission("Forge the new material as fast as you can!", 3, BossMissionUI, m);
                break;

            case Mission.SubType.Repair:
				blacksmith.RemoveEnergy ();
				Blocker.BlockForMission("Repair the weapons as fast as you can!", 3, RepairMissionUI, m);
                break;
        }
    }

	#region Mission Types
	void WeaponMissionUI(Mission m)
	{
		
	}

	void TimeMissionUI()
	{

	}

	void SpecialMissionUI(Mission m)
	{

	}

	void UrgentMissionUI()
	{
		
	}
	#endregion

	/// <summary>
	/// Starts a repair mission: marks it running, shows the abort button, sets the health slider
	/// maximum to the hits needed and configures the bar speed and size. It then spawns the first
	/// repair weapon, which reads that maximum, so this order must hold.
	/// </summary>
	void RepairMissionUI(Mission m) {

        var req = m.requirements as RepairRequirements;

        if (req == null)
            return;

        if(!m.completed)
        {
            onMission = true;
            abortBossMissionButton.gameObject.SetActive(true);
            int weaponMaterialIndex = UnityEngine.Random.Range(0, GlobalManager.Instance.phase + 1);
            currentWeaponToRepairMaterial = GlobalManager.Instance.materialsInfo.GetSelectedMaterial();

            currentMaterialHealthSlider.maxValue = req.hitsToRepair;

            repairSliderCont.SetSlider(req.speedBarMultiplier, req.sizeBarMultiplier);

            CreateWeaponToRepair();
        }

	}

	/// <summary>
	/// Starts a boss mission by spawning the next phase's material with the requirement's health
	/// multiplier and showing the abort button.
	/// </summary>
	void BossMissionUI(Mission m)
	{
		var req = m.requirements as BossRequirements;

        if (req == null)
            return;

		if(!m.completed)
		{
			onMission = true;
			SpawnNextMaterial(req.healthMultiplier);
			abortBossMissionButton.gameObject.SetActive(true);
		}
        
	}

    /// <summary>
    /// Restores the health bar to 34 units when the timer is hidden.
    /// </summary>
    void HideMissionUI()
    {
        timeSlider.gameObject.SetActive(false);
        healthSlider.sizeDelta = new Vector2(healthSlider.sizeDelta.x, 34f);
    }

	#endregion

	/// <summary>
	/// Pays out the gold of all weapons held in the warehouse with the extra flag set, then clears
	/// the stored values.
	/// </summary>
	public void SellPotentialWeapons()
	{
		//Buscar en el warehouse todas las armas y sacar el valor sumado
		CoinSpawner.Gold(warehouse.GetPotentialGold(), true);

		//Reset The sold values
		warehouse.ResetValues(false);
	}

    #region UI methods

    void UpdateExtasisUI()
    {
        extasisSlider.maxValue = blacksmith.maxEnergy;
        extasisSlider.value = blacksmith.energy;
    }

    /// <summary>
    /// The phase shows one-based, and the mission maximum shown is the phase's totalMissions entry
    /// minus one.
    /// </summary>
    void UpdatePhaseUI()
    {
        phaseText.text = (GlobalManager.Instance.phase + 1).ToString();
        missionsCompletedText.text = GlobalManager.Instance.missionsInfo.completedMissions.ToString();
        missionsMaxText.text = (GlobalManager.Instance.missionsInfo.totalMissions[GlobalManager.Instance.phase] - 1).ToString();
    }

    /// <summary>
    /// The mission clock advances only while the timer shows, a mission runs and Blocker allows
    /// smashing. It ends when the slider reaches its maximum, which Slider clamps to, or when the
    /// mission completes. The mission is then ended and OnMissionCompleted fires either way; a
    /// failure shows its panel and undoes the repair UI. The mission is replaced by an empty one
    /// before CreateNewMaterial, so the normal material returns.
    /// </summary>
    void UpdateTimeSliderUI()
    {
        if (timeSlider.gameObject.activeSelf && onMission && !Blocker.stopSmashAndExtasis)
        {
            missionTimeSlider.value += Time.deltaTime;

            if (missionTimeSlider.value == missionTimeSlider.maxValue || missionSelected.completed)
            {
                if (missionSelected != null && missionSelected.subType != Mission.SubType.None)
                {
                    HideMissionUI();

					missionSelected.Ended();

					OnMissionCompleted.Invoke();
                    
                    if (!missionSelected.completed)
                    {
                        MissionsManager.Instance.MissionPanelInfo("Mission Failed!", false);
						abortBossMissionButton.gameObject.SetActive (false);

                        if (missionSelected.subType == Mission.SubType.Boss)
                        {
                            AnalyticsHelper.BossMissionFailed(GlobalManager.Instance.phase + 1);
                        }
                        else if (missionSelected.subType == Mission.SubType.Repair)
                        {
                            repairSliderCont.StopSliderMovement();
                            repairSlider.gameObject.SetActive(false);
                            extasisSlider.gameObject.SetActive(true);
                        }

                        // A failure in phase 0 also shows an upgrade hint.
                        if (GlobalManager.Instance.phase == 0)
                        {
                            alerter.ActivateAlert(Alerter.Position.Down, "Upgrade your hammer to add more energy to each hit. Also, improve your sells to earn gold faster.", string.Empty, 480);
                        }
                    }

                    abortBossMissionButton.gameObject.SetActive(false);
                    missionSelected = new Mission();
                    CreateNewMaterial();
                    SaveGlobalInfo();
                    UpdatePhaseUI();

                    onMission = false;
                }
            }
        }
    }

	/// <summary>
	/// Ending early only fills the timer; the next UpdateTimeSliderUI closes the mission, as a
	/// failure unless it is already completed.
	/// </summary>
	public void AbortBossMission()
	{
		abortBossMissionButton.gameObject.SetActive (false);
		missionTimeSlider.value = missionTimeSlider.maxValue;
	}

    /// <summary>
    /// Drives the health bar; the text goes through AdjustNumber.
    /// </summary>
    public void UpdateLife(float health)
    {
        currentMaterialHealthSlider.value = health;
        healthText.text = ValdaTro.NumberFormat.AdjustNumber(currentMaterialHealthSlider.value);
    }

    /// <summary>
    /// Rebuilds the potion timers. Old children are destroyed at the end of the frame. Each
    /// unlocked active potion then gets a timer and is added once to potionsToDrink, with passives
    /// refreshed after each one.
    /// </summary>
    public void SetPotionsGameUI()
    {
        GameObject potion = ObjectLoader.LoadOtherObject("GamePotion");

        for (int i = 0; i < potionsContainer.childCount; i++)
        {
            Destroy(potionsContainer.GetChild(i).gameObject);
        }

        foreach (Potion p in GlobalManager.Instance.potions.list)
        {
            if (p.isUnlocked && p.isActive)
            {
                var potionPanel = Instantiate(potion, potionsContainer, false).GetComponent<PotionTimer>();
                potionPanel.SetUp(p);

                //Solo agregamos la pocion si no se ha bebido ya anteriormente
                if (!GlobalManager.Instance.blacksmith.potionsToDrink.list.Contains(p))
                    GlobalManager.Instance.blacksmith.potionsToDrink.list.Add(p);

                GlobalManager.Instance.blacksmith.UpdatePassives();
            }
        }
    }
    #endregion

    /// <summary>
    ///On selling. Change Mode
    /// </summary>
    [TutorialEvent]
    public UnityEvent OnWarehouseSelect;
    [TutorialEvent]
    public UnityEvent OnWeaponSell;

    [SerializeField]
    private RectTransform warehousePanel;

    /// <summary>
    /// OnWarehouseSelect fires after the warehouse state has changed.
    /// </summary>
    public void ChangeGameMode()
    {
        //Shuts down the previous object
        warehouse.ActivateOrDeactivate();

        OnWarehouseSelect.Invoke();
    }

    /// <summary>
    /// Keeps the world and HUD extasis animators on the same state.
    /// </summary>
    public void InExtasis(bool inExtasis)
    {
        extasisAnimator.SetBool("InExtasis", inExtasis);
        extasisHUDAnimator.SetBool("InExtasis", inExtasis);
    }

    /// <summary>
    /// Unlocks the next potion on the list for sale.
    /// </summary>
    public void UnlockNextPotion()
    {
        // Unlocks only the first locked potion in list order; with all unlocked nothing changes.
        foreach(Potion p in GlobalManager.Instance.potions.list)
        {
            if (!p.isUnlocked)
            {
                p.isUnlocked = true;
                break;
            }
        }
    }

    /// <summary>
    /// Sets toggle automatic click
    /// </summary>
    private void Automatic()
    {
        autoClick = !autoClick;
    }

	/// <summary>
	/// Does nothing without a weapon. Otherwise it opens the collection panel and shows the current
	/// weapon once the panel's manager exists.
	/// </summary>
	public void ShowWeapon()
	{
        if (currentWeapon == null)
            return;

        ObjectLoader.Instance.LoadSceneObject("CollectionPanel");

        StartCoroutine(OpenWeapon());
	}

    /// <summary>
    /// Polls every 0.1 s until CollectionManager.Instance is set; currentWeapon is read after the
    /// wait, so a weapon forged meanwhile is the one shown.
    /// </summary>
    IEnumerator OpenWeapon() {
        while (CollectionManager.Instance == null) {
            yield return new WaitForSeconds(0.1f);
        }
        CollectionManager.Instance.ShowWeaponInfo(currentWeapon);
    }

}
