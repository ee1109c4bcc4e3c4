/*
 * Runs the materials screen. At Start it reads the materials data, the chosen phase and the
 * displayed material from GlobalManager, and wires each tab button to ShowPanel. It then starts
 * CreateUI, which fills the standard and special lists and opens a tab. Clicking an unlocked entry
 * calls ShowMaterialInfo, which loads that material's levels into the shared passive objects and
 * refreshes the info panel and buy button. Sell upgrades go through UpgradeMaterialSellPassive and
 * Buy, using gold for standard materials and tokens for special ones, and weapon unlocks cost
 * gems. ChooseMaterial and SaveGlobalInfo write the chosen phase back to GlobalManager.
 */
using ValdaTro;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[TutorialClass]
public class MaterialsManager : MonoBehaviour
{
    /// <summary>
    /// One entry per tab, each with its button, panel, rect, image and label. ShowPanel matches
    /// entries by id, and this class passes the ids "Standard" and "Special".
    /// </summary>
    [SerializeField] ShopController.ButtonInfo[] buttons;

    [Header("Extra info")]
    public string selectedPanel;
    public Sprite btnSelectedImage;
    public Sprite btnUnselectedImage;
    public UnityEngine.Material btnSelectedMaterial;
    public UnityEngine.Material btnUnselectedMaterial;
    /// <summary>
    /// ShowPanel gives the active tab this width and every other tab btnUnselectedWidth; btnHeight
    /// applies to all tabs.
    /// </summary>
    public float btnSelectedWidth = 560f;
    public float btnUnselectedWidth = 291f;
    public float btnHeight = 120f;

    /// <summary>
    /// Set from GlobalManager in GetGlobalInfo. Every material shares its passiveSell and
    /// passivePercentage objects, so their lvl is reloaded from materialSelected before each cost
    /// or value read.
    /// </summary>
    Materials materials;

    [SerializeField] GameObject materialPrefab;
    [SerializeField] Transform containerStandardMaterials;
    [SerializeField] Transform containerSpecialMaterials;
    [SerializeField] ScrollRect scrollRectMaterials;

    [SerializeField] GameObject alarmSpecialMaterials;
    [SerializeField] GameObject alarmSelectMaterial;

    /// <summary>
    /// Buy invokes this only on the gold path, before the gold is removed.
    /// </summary>
    [TutorialEvent]
    UnityEngine.Events.UnityEvent OnMaterialImproved = new UnityEngine.Events.UnityEvent();

    #region Passive Info
    [Header("Passive Info")]
    [SerializeField] TextMeshProUGUI materialName;
    [SerializeField] TextMeshProUGUI passiveSellLevel;
    [SerializeField] TextMeshProUGUI passiveSellCost;
    [SerializeField] TextMeshProUGUI specialEventMessage;
    [SerializeField] Image sellCostGoldImage, sellCostTokenImage;
    [SerializeField] Button passiveBuyButton;
    [SerializeField] Image materialImage;
    [SerializeField] GameObject weaponPricesPrefab;
    [SerializeField] Transform containerWeaponsPrices;
    [SerializeField] Button chooseMaterialButton, unlockWeaponButton;

    /// <summary>
    /// The material whose details are on screen. It can differ from the material chosen for play,
    /// which is tracked by phase in materialTypeSelected.
    /// </summary>
    Material materialSelected;
    public static MaterialsManager Instance { get; private set; }
    #endregion Passive Info

    /// <summary>
    /// Phase of the material chosen for play. It is compared with each material's phase to mark the
    /// selected list entry and to hide the choose button.
    /// </summary>
    int materialTypeSelected;

    #region Save Changes
    /// <summary>
    /// Buy sets this to true after each successful purchase.
    /// </summary>
    bool changesWhereMade;
    #endregion Save Changes

    /// <summary>
    /// The first instance becomes Instance; any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            Debug.Log("Ya se ha instanciado el MaterialsManager");
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Writes the chosen phase back whenever this component is destroyed, even if
        // ChooseMaterial was never pressed.
        SaveGlobalInfo();
    }

    private void Start()
    {
        // GetGlobalInfo must run first, because CreateUI and the entry listeners read materials,
        // materialSelected and materialTypeSelected.
        GetGlobalInfo();
        LoadButtonsEvent();
        StartCoroutine(CreateUI());
    }

    #region Obtener y guarda la información en el singletum
    private void GetGlobalInfo()
    {
        materials = GlobalManager.Instance.materialsInfo;
        materialTypeSelected = GlobalManager.Instance.materialSelected;
        materialSelected = materials.GetSelectedMaterial();
        // Fills the info panel before any list entry exists, so the first display staggers its
        // price rows.
        ShowMaterialInfo(materialSelected);
    }

    public void SaveGlobalInfo()
    {
        GlobalManager.Instance.materialSelected = materialTypeSelected;
    }
    #endregion Obtener y guarda la información en el singletum

    #region Crear UI
    /// <summary>
    /// ShowPanel clicks the selected material's entry, so it waits until the standard list, filled
    /// one by one while new entries play their entrance, holds every entry.
    /// </summary>
    private IEnumerator CreateUI()
    {
        CheckNewEventMaterial();

        // Only the standard list is awaited. The special coroutine runs until its first wait, so
        // it has already built its entries up to the first new one before ShowPanel can click its
        // child 0.
        var standardList = StartCoroutine(CreateStandardMaterialsUI());
        StartCoroutine(CreateSpecialMaterialsUI());

        // A special displayed material overrides the inspector's starting tab with "Special".
        if (materialSelected != null && materialSelected.isSpecial)
            selectedPanel = "Special";

        // Yielding a Coroutine resumes only after that coroutine finishes, including all its
        // entrance waits.
        yield return standardList;
        ShowPanel(selectedPanel);
    }

    /// <summary>
    /// Builds one entry per material in materials.materials. A locked entry shows "???" and a black
    /// image and gets no click listener. The container is then scrolled so the played material's
    /// entry sits in view.
    /// </summary>
    IEnumerator CreateStandardMaterialsUI()
    {
        float offSet = 0;
        bool beforeSelected = true;
        bool newMaterial = false;

        foreach (var m in materials.materials)
        {
            // Hides materials more than two phases ahead of the player. For example, at player
            // phase 3 a phase-5 material is listed but a phase-6 one is skipped.
            if (m.phase > GlobalManager.Instance.phase + 2)
                continue;

            // The container is chosen per material by isSpecial, so a special entry in this list
            // lands in the special container.
            var container = m.isSpecial ? containerSpecialMaterials : containerStandardMaterials;
            GameObject materialInstance = Instantiate(materialPrefab, container, false);
            materialInstance.GetComponentInChildren<TextMeshProUGUI>().text = m.unlocked ? m.materialName : "???";

            Transform child = materialInstance.transform.GetChild(0);
            Image materialImage = child.Find("Image").GetComponent<Image>();
            // The star marks the entry matching the displayed material. This requires
            // materialSelected to be set by GetGlobalInfo.
            child.Find("Star").gameObject.SetActive(m.phase == materialSelected.phase);
            materialImage.sprite = ObjectLoader.LoadMaterialObject(m.prefabName).GetComponent<Image>().sprite;

            if (m.unlocked)
                materialInstance.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Clicking the material already on screen skips the info refresh but still
                    // moves the highlight. Each lambda captures its own m and materialInstance.
                    if (m.phase != materialSelected.phase)
                        ShowMaterialInfo(m);
                    UpdateMaterialButtonColor(materialInstance);
                });
            else
                materialImage.color = Color.black;

            //Calcular cuanto se tendra que mover el container para que quepan lo elementos
            if (m.phase == materialTypeSelected)
            {
                // Clearing beforeSelected stops the offset from growing, so only entries before
                // the played material shift the container.
                materialInstance.transform.GetChild(0).GetComponent<Image>().sprite = ObjectLoader.LoadSprite("Seleccionado");
                beforeSelected = false;
            }

            else if (beforeSelected)
                offSet -= (materialInstance.GetComponent<RectTransform>().sizeDelta.x + 20f);

            // The created flag is kept on the material, so the entrance animation and its 0.15 s
            // wait happen only the first time an entry is built. For example, five new entries
            // delay the list by 0.75 s.
            if (!m.created)
            {
                m.created = true;

                if (!newMaterial)
                    newMaterial = true;

                materialInstance.GetComponent<Animator>().SetTrigger("Flow");
                yield return new WaitForSeconds(.15f);
            }
        }

        // The 355 constant offsets the shift. For example, with the played material third and two
        // 300-wide entries before it: -(320+320)+355 = -285, so the container moves 285 left.
        offSet += 355;
        var rectTrans = containerStandardMaterials.GetComponent<RectTransform>();
        var lasPos = rectTrans.localPosition;
        lasPos.x += offSet;
        rectTrans.localPosition = lasPos;

        // Lets GlobalManager recheck materials when an entry was new or a materials alert is
        // pending.
        if (newMaterial || GlobalManager.Instance.MaterialsAlert())
            GlobalManager.Instance.CheckMaterials();
    }

    /// <summary>
    /// Same as the standard list but over specialMaterials.
    /// </summary>
    IEnumerator CreateSpecialMaterialsUI()
    {
        float offSet = 0;
        bool beforeSelected = true;
        bool newMaterial = false;

        foreach (var m in materials.specialMaterials)
        {
            if (m.phase > GlobalManager.Instance.phase + 2)
                continue;

            var container = m.isSpecial ? containerSpecialMaterials : containerStandardMaterials;
            GameObject materialInstance = Instantiate(materialPrefab, container, false);
            materialInstance.GetComponentInChildren<TextMeshProUGUI>().text = m.unlocked ? m.materialName : "???";

            Transform child = materialInstance.transform.GetChild(0);
            Image materialImage = child.Find("Image").GetComponent<Image>();
            child.Find("Star").gameObject.SetActive(m.phase == materialSelected.phase);
            materialImage.sprite = ObjectLoader.LoadMaterialObject(m.prefabName).GetComponent<Image>().sprite;

            if (m.unlocked)
                materialInstance.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (m.phase != materialSelected.phase)
                        ShowMaterialInfo(m);
                    UpdateMaterialButtonColor(materialInstance);
                });
            else
                materialImage.color = Color.black;

            if (m.phase == materialTypeSelected)
            {
                materialInstance.transform.GetChild(0).GetComponent<Image>().sprite = ObjectLoader.LoadSprite("Seleccionado");

                beforeSelected = false;
            }

            else if (beforeSelected)
                offSet -= (materialInstance.GetComponent<RectTransform>().sizeDelta.x + 20f);

            if (!m.created)
            {
                m.created = true;

                if (!newMaterial)
                    newMaterial = true;

                materialInstance.GetComponent<Animator>().SetTrigger("Flow");
                yield return new WaitForSeconds(.15f);
            }
        }

        // The special container is shifted by the same rule as the standard one.
        offSet += 355;
        var rectTrans = containerSpecialMaterials.GetComponent<RectTransform>();
        var lasPos = rectTrans.localPosition;
        lasPos.x += offSet;
        rectTrans.localPosition = lasPos;

        if (newMaterial || GlobalManager.Instance.MaterialsAlert())
            GlobalManager.Instance.CheckMaterials();
    }

    /// <summary>
    /// Scans both containers, so only the clicked entry gets the Seleccionado sprite and every
    /// other entry in either list gets Deseleccionado.
    /// </summary>
    void UpdateMaterialButtonColor(GameObject materialInstance)
    {
        for (int i = 0; i < containerStandardMaterials.childCount; i++)
            containerStandardMaterials.GetChild(i).GetChild(0).GetComponent<Image>().sprite = ObjectLoader.LoadSprite(
                containerStandardMaterials.GetChild(i).gameObject == materialInstance ? "Seleccionado" : "Deseleccionado");

        for (int i = 0; i < containerSpecialMaterials.childCount; i++)
            containerSpecialMaterials.GetChild(i).GetChild(0).GetComponent<Image>().sprite = ObjectLoader.LoadSprite(
                containerSpecialMaterials.GetChild(i).gameObject == materialInstance ? "Seleccionado" : "Deseleccionado");
    }

    /// <summary>
    /// Lights the special-tab alarm if any not-yet-unlocked special material has an active discount
    /// window. The first match returns early.
    /// </summary>
    void CheckNewEventMaterial()
    {
        // Actualizar alarma para select materiales
        foreach (var m in materials.specialMaterials)
        {
            if (!m.specialUnlocked && m.dateLimits.HasDiscount)
            {
                alarmSpecialMaterials.SetActive(true);
                return;
            }
        }
        alarmSpecialMaterials.SetActive(false);
    }
    #endregion Crear UI

    #region Panel Events
    void LoadButtonsEvent()
    {
        // Each lambda captures its own entry x, so each tab button opens its own id.
        Array.ForEach(buttons, x => x.button.onClick.AddListener(() => ShowPanel(x.id)));
    }

    public void ShowPanel(string id)
    {
        // Special stays blocked while phase is 3 or less and evolution level is 1 or less; phase 4
        // or evolution level 2 opens it. When blocked, only the alert shows and no tab state
        // changes.
        if (string.Equals(id, "Special") && GlobalManager.Instance.phase <= 3 && GlobalManager.Instance.evolution.lvl <= 1)
        {
            GameManager.Instance.alerter.ActivateAlert(Alerter.Position.Middle, $"Event will unlock after phase 4 \"Iron\" is completed.", string.Empty, 400f);
            return;
        }

        // Because the entry click below sits inside this loop, it fires once per tab entry.
        Array.ForEach(buttons, x =>
        {
            var activePanel = string.Equals(x.id, id);
            x.panel.SetActive(activePanel);
            x.rectTransform.sizeDelta = new Vector2(activePanel ? btnSelectedWidth : btnUnselectedWidth, btnHeight);
            x.image.sprite = activePanel ? btnSelectedImage : btnUnselectedImage;
            x.button.interactable = !activePanel;
            x.text.fontMaterial = activePanel ? btnSelectedMaterial : btnUnselectedMaterial;
            // Points the scroll view at the active panel so it scrolls that list.
            if (activePanel) scrollRectMaterials.content = x.panel.GetComponent<RectTransform>();

            if (string.Equals(id, "Standard"))
            {
                // The child index is taken as the phase: the stored phase, or the player's phase
                // when the stored value is negative. This matches only while standard entries are
                // built in phase order and none before it are skipped.
                var materialSelectedPhase = GlobalManager.Instance.materialSelected;
                containerStandardMaterials.
                    GetChild(materialSelectedPhase < 0 ? GlobalManager.Instance.phase : materialSelectedPhase).
                    GetComponent<Button>().onClick.Invoke();
            }

            else if (string.Equals(id, "Special"))
                containerSpecialMaterials.GetChild(0).GetComponent<Button>().onClick.Invoke();
        });

        AudioManager.Instance.Play("PressedButton");
    }
    #endregion Panel Events

    #region Passive
    /// <summary>
    /// Returns true only when something was paid. If nothing is displayed, it falls back to the
    /// first standard material.
    /// </summary>
    public bool Buy(Passive passive)
    {
        if (materialSelected == null)
            materialSelected = materials.materials[0];

        #region Comprobar para comprar con oro
        if (materialSelected.isSpecial == false &&
            passive.GetPassiveCost(passive.lvl) <= GlobalManager.Instance.gold &&
            passive.lvl < 10)
        {
            AudioManager.Instance.Play("Upgrade");
            OnMaterialImproved.Invoke();
            // The cost is read at the level before the increment. For example, at lvl 9 it pays
            // cost(9), reaches 10 and records a maxed material.
            GlobalManager.Instance.RemoveGold(passive.GetPassiveCost(passive.lvl));
            passive.lvl++;
            if (passive.lvl == 10)
                SingletonScriptableObject<DataManager>.Instance.AddMaterialMaxLvl();
            if (changesWhereMade == false)
                changesWhereMade = true;
            return true;
        }
        #endregion Comprobar para comprar con oro

        #region Comprobar para comprar con tokens
        else if (materialSelected.isSpecial == true &&
            materialSelected.specialSellPassiveCost <= GlobalManager.Instance.tokens &&
            materialSelected.levelPassiveSell < 10)
        {
            AudioManager.Instance.Play("Upgrade");
            // The token path pays but changes no level itself. UpgradeMaterialSellPassive raises
            // levelPassiveSell after a true result.
            GlobalManager.Instance.RemoveTokens(materialSelected.specialSellPassiveCost);
            if (changesWhereMade == false)
                changesWhereMade = true;
            return true;
        }
        #endregion Comprobar para comprar con tokens

        return false;
    }

    public void UnlockNewWeapon()
    {
        // Each unlock costs more. For example, with 2 unlocked weapons the price is 10 × 3 = 30
        // gems.
        var cost = 10 * (materialSelected.weapons.FindAll(x => x.unlocked == true).Count + 1);

        if (GlobalManager.Instance.RemoveGems(cost))
        {
            // Unlocks only the first locked non-Legendary weapon in list order, then returns.
            for (int i = 0; i < materialSelected.weapons.Count; i++)
                if (!materialSelected.weapons[i].unlocked && materialSelected.weapons[i].rarity != Weapon.Rarity.Legendary)
                {
                    materialSelected.weapons[i].unlocked = true;
                    materialSelected.weaponsWithoutUnlock = 0;
                    var w = ObjectLoader.LoadWeaponObject(materialSelected.weapons[i].prefabName);
                    Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Weapon, $"{materialSelected.weapons[i].type} Unlocked", "", w.GetComponent<Image>().sprite);
                    GameCenterManager.Instance.AddFameScore((materialSelected.phase + 1) * 20);
                    // Passing false rebuilds the price rows with staggered waits instead of the
                    // change animation. It also recomputes the next unlock price.
                    UpdatePassiveInfoUI(false);
                    GameManager.Instance.warehouse.CreateTexts();
                    SingletonScriptableObject<DataManager>.Instance.AddWeaponUnlock();
                    GlobalManager.Instance.CheckGallery();
                    AnalyticsHelper.WeaponUnlockedWithGems();
                    return;
                }
        }
    }

    /// <summary>
    /// Skips Legendary weapons just as the unlock loop does, so the unlock button appears only when
    /// that loop has a target.
    /// </summary>
    bool CheckForLockedWeapons()
    {
        foreach (var w in materialSelected.weapons)
            if (!w.unlocked && w.rarity != Weapon.Rarity.Legendary)
                return true;
        return false;
    }
    #endregion Passive

    #region UI
    /// <summary>
    /// Loads both shared passive levels from the material before refreshing the panel and the buy
    /// button, which read those levels.
    /// </summary>
    public void ShowMaterialInfo(Material material)
    {
        materialSelected = material;
        materials.passiveSell.lvl = materialSelected.levelPassiveSell;
        materials.passivePercentage.lvl = materialSelected.levelPassivePercentage;

        UpdatePassiveInfoUI(true);
        ButtonUI();
    }

    /// <summary>
    /// Buy checks the cost at the material's current level. Only on success does the material's own
    /// level rise, after which the panel shows the next cost.
    /// </summary>
    public void UpgradeMaterialSellPassive()
    {
        materials.passiveSell.lvl = materialSelected.levelPassiveSell;
        materials.passiveSell.dummyMaterial = materialSelected.phase;
        if (Buy(materials.passiveSell))
        {
            materialSelected.levelPassiveSell++;
            UpdatePassiveInfoUI(true);
            ButtonUI();
        }
    }

    public void ChooseMaterial()
    {
        if (materialSelected == null) return;

        // Stores the phase in both the global field and the local one, so the list and the choose
        // button treat this material as played.
        GlobalManager.Instance.materialSelected = materialTypeSelected = materialSelected.phase;
        ObjectLoader.Instance.LoadSceneObject("GamePanel");
        GameManager.Instance.CreateNewMaterial(true);

        // The first choice of a special material during its discount window marks it unlocked and
        // queues two notices: the material itself and its intro mission.
        if (materialSelected.isSpecial == true && ((SpecialMaterial)materialSelected).dateLimits.HasDiscount && !((SpecialMaterial)materialSelected).specialUnlocked)
        {
            ((SpecialMaterial)materialSelected).specialUnlocked = true;
            AnalyticsHelper.SpecialMaterialDiscovered(materialSelected.materialName);
            GlobalManager.Instance.CheckMaterials();
            Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Material, $"{materialSelected.materialName} Unlocked!", "", ObjectLoader.LoadMaterialObject(materialSelected.prefabName).GetComponent<Image>().sprite);
            var special = (SpecialMaterial)materialSelected;
            Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Mission, special.texts.intro.title, special.texts.intro.text);
        }
    }

    /// <summary>
    /// When canChange is false the rows are staggered in. When it is true they play ChangeValue,
    /// but only if old rows existed.
    /// </summary>
    void UpdatePassiveInfoUI(bool canChange = true)
    {
        bool child = false;
        for (int i = 0; i < containerWeaponsPrices.childCount; i++)
        {
            // Destroy takes effect at frame end, so childCount stays fixed during this loop. The
            // flag is therefore set only when rows existed before.
            Destroy(containerWeaponsPrices.GetChild(i).gameObject);
            if (canChange == true)
                child = true;
        }

        materials.passiveSell.lvl = materialSelected.levelPassiveSell;
        materials.passiveSell.dummyMaterial = materialSelected.phase;

        //image
        materialImage.sprite = ObjectLoader.LoadMaterialObject(materialSelected.prefabName).GetComponent<Image>().sprite;

        //text
        materialName.text = materialSelected.materialName;
        if (!materialSelected.isSpecial)
        {
            passiveSellLevel.text = $"Level: {(materialSelected.levelPassiveSell < 10 ? materialSelected.levelPassiveSell.ToString() : "Max")}";
            passiveSellCost.text = (materialSelected.levelPassiveSell < 10) ? NumberFormat.AdjustNumber(materials.passiveSell.GetPassiveCost(materials.passiveSell.lvl)) : "Maxed";
            // Shifts the cost text 32 left to leave room for the currency icon. When it reads
            // "Maxed" the text is centred at 0.
            passiveSellCost.transform.localPosition = new Vector3((materialSelected.levelPassiveSell < 10) ? -32f : 0, passiveSellCost.transform.localPosition.y);
            sellCostGoldImage.enabled = materialSelected.levelPassiveSell < 10;
            sellCostTokenImage.enabled = false;
        }
        else
        {
            passiveSellLevel.text = $"Level: {(materialSelected.levelPassiveSell < 10 ? materialSelected.levelPassiveSell.ToString() : "Max")}";
            passiveSellCost.text = (materialSelected.levelPassiveSell < 10) ? materialSelected.specialSellPassiveCost.ToString() : "Maxed";
            passiveSellCost.transform.localPosition = new Vector3((materialSelected.levelPassiveSell < 10) ? -32f : 0, passiveSellCost.transform.localPosition.y);
            sellCostGoldImage.enabled = false;
            sellCostTokenImage.enabled = materialSelected.levelPassiveSell < 10;
        }

        // Hides the choose button for the material already in play.
        chooseMaterialButton.gameObject.SetActive(materialSelected.phase != materialTypeSelected);
        // These defaults are reset here; the special branch below may override them.
        specialEventMessage.gameObject.SetActive(false);
        passiveBuyButton.gameObject.SetActive(true);

        alarmSelectMaterial.SetActive(false);

        StartCoroutine(CreateWeaponPriceUI(child));

        if (!materialSelected.isSpecial)
        {
            if (CheckForLockedWeapons())
            {
                unlockWeaponButton.gameObject.SetActive(true);
                var cost = 10 * (materialSelected.weapons.FindAll(x => x.unlocked == true).Count + 1);
                unlockWeaponButton.GetComponentInChildren<TextMeshProUGUI>().text = cost.ToString();
                // Uses the same price formula as UnlockNewWeapon, so 0 unlocked weapons show 10.
                unlockWeaponButton.interactable = cost <= GlobalManager.Instance.gems;
            }
            else
                unlockWeaponButton.gameObject.SetActive(false);
        }

        //Caso del evento especial
        else if (materialSelected.isSpecial)
        {
            unlockWeaponButton.gameObject.SetActive(false);
            var special = (SpecialMaterial)materialSelected;
            //Si no hay descuento es que no esta activo el evento
            if (!special.dateLimits.HasDiscount)
            {
                // Outside its event window a special material cannot be chosen or upgraded; only
                // the date range is shown.
                chooseMaterialButton.gameObject.SetActive(false);
                passiveBuyButton.gameObject.SetActive(false);
                specialEventMessage.gameObject.SetActive(true);
                specialEventMessage.text = $"This event will only be available from:\n{special.dateLimits.StartDate()} to {special.dateLimits.EndDate()}";
            }

            // Flags a special material that has not yet been unlocked by choosing it.
            if (!special.specialUnlocked)
                alarmSelectMaterial.SetActive(true);
        }
    }

    /// <summary>
    /// Builds one price row per non-Legendary weapon. Standard rows get the passive's current and
    /// next sell values, parsed from strings at the level set just before. Special rows get the raw
    /// levels, for example 4 and 5, or 10 and 10 once maxed.
    /// </summary>
    IEnumerator CreateWeaponPriceUI(bool changeValues)
    {
        foreach (var w in materialSelected.weapons)
        {
            if (w.rarity != Weapon.Rarity.Legendary)
            {
                var pricesController = Instantiate(weaponPricesPrefab, containerWeaponsPrices, false).GetComponent<WeaponPricesController>();
                if (!materialSelected.isSpecial)
                    pricesController.SetPrice(w,
                        float.Parse(materials.passiveSell.GetValue()),
                        (materialSelected.levelPassiveSell < 10) ? float.Parse(materials.passiveSell.GetNextValue()) : float.Parse(materials.passiveSell.GetValue()));
                else
                    pricesController.SetPrice(w,
                        materialSelected.levelPassiveSell,
                        (materialSelected.levelPassiveSell < 10) ? materialSelected.levelPassiveSell + 1 : materialSelected.levelPassiveSell);

                // Animated rows appear in the same frame; otherwise a 0.05 s wait separates each
                // row.
                if (changeValues)
                    pricesController.GetComponent<Animator>().SetTrigger("ChangeValue");
                else
                    yield return new WaitForSeconds(.05f);
            }
        }
    }

    /// <summary>
    /// Uses the same cost and level-below-10 checks as Buy, so the button's state follows what Buy
    /// would accept.
    /// </summary>
    public void ButtonUI()
    {
        //Comprueba si puedes comprar la mejora de venta
        if (!materialSelected.isSpecial)
        {
            materials.passiveSell.lvl = materialSelected.levelPassiveSell;
            materials.passiveSell.dummyMaterial = materialSelected.phase;
            passiveBuyButton.interactable = (materials.passiveSell.GetPassiveCost(materials.passiveSell.lvl) <= GlobalManager.Instance.gold && materialSelected.levelPassiveSell < 10);
        }

        //En el caso de que sea especial entonces compraras con tokens
        else
            passiveBuyButton.interactable = (materialSelected.specialSellPassiveCost <= GlobalManager.Instance.tokens && materialSelected.levelPassiveSell < 10);
    }
    #endregion UI
}
