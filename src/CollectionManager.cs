/*
 * Builds the collection screen, which has a row of standard materials and a row of special
 * materials plus a grid of the weapons for the material in focus. Start loads the prefabs and
 * reads the saved selection, then wires the tab buttons and builds both rows before it opens a
 * panel. Clicking an unlocked material calls ChangeMaterial, which updates the shared
 * materialSelected and rebuilds the weapon grid through the CreateWeaponsUI coroutine. Selection
 * values below zero stand for special materials, whose phases are negative. Weapon cards call back
 * into ShowWeaponInfo, which swaps the main panel for a detail popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CollectionManager : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake; any later copy destroys its own GameObject and leaves the first one in
    /// place.
    /// </summary>
    public static CollectionManager Instance { get; private set; }

    /// <summary>
    /// Each entry pairs a tab id with its button, panel, image, text and RectTransform; ShowPanel
    /// restyles all of them together.
    /// </summary>
    [SerializeField] private ShopController.ButtonInfo[] buttons;
    [Header("Extra info")]
    public string selectedPanel;
    public Sprite btnSelectedImage;
    public Sprite btnUnselectedImage;
    public UnityEngine.Material btnSelectedMaterial;
    public UnityEngine.Material btnUnselectedMaterial;

    [SerializeField] private Transform containerStandardMaterials;
    [SerializeField] private Transform containerSpecialMaterials;
    [SerializeField] private ScrollRect scrollRectMaterials;

    private GameObject collectionWeaponPrefab;
    private GameObject collectionMaterialPrefab;

    [SerializeField] private Transform collectionWeaponContainer;

    public GameObject weaponInfo;
    [SerializeField] public TextMeshProUGUI weaponInfoName;
    [SerializeField] private Image weaponInfoIcon;
    [SerializeField] private Image weaponInfoBackground;
    [SerializeField] private TextMeshProUGUI weaponInfoType;
    [SerializeField] private TextMeshProUGUI weaponInfoMaterial;
    [SerializeField] private TextMeshProUGUI weaponInfoRarity;
    [SerializeField] private TextMeshProUGUI weaponInfoWeight;
    [SerializeField] private TextMeshProUGUI weaponInfoDescription;

    [Header("Canvas Group")]
    [SerializeField] private CanvasGroup panelCanvas;

    /// <summary>
    /// Local copy of the chosen material's phase, taken from GlobalManager in Start. This class
    /// changes only its own copy when the player clicks a material.
    /// </summary>
    private int materialSelected;

    /// <summary>
    /// Width of a tab button when it is active and when it is not; both share btnHeight.
    /// </summary>
    public float btnSelectedWidth = 560f;
    public float btnUnselectedWidth = 291f;
    public float btnHeight = 120f;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("Ya se ha instanciado el CollectionManager");
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The prefabs must be loaded before CreateUI, because both material rows instantiate
    /// collectionMaterialPrefab and the weapon grid uses collectionWeaponPrefab.
    /// </summary>
    void Start()
    {
        collectionWeaponPrefab = ObjectLoader.LoadOtherObject("Collection_Weapon");
        collectionMaterialPrefab = ObjectLoader.LoadOtherObject("MaterialSelect");

        materialSelected = GlobalManager.Instance.materialSelected;

        LoadButtonsEvent();
        CreateUI();
    }

    /// <summary>
    /// Both rows are built before ShowPanel runs, because ShowPanel clicks a child of one of the
    /// containers.
    /// </summary>
    private void CreateUI()
    {
        CreateStandardMaterialsUI();
        CreateSpecialMaterialsUI();

        if(materialSelected < 0)
        {
            selectedPanel = "Special";
        }

        ShowPanel(selectedPanel);
    }

    /// <summary>
    /// Instantiates one card per standard material and then shifts the container so that the
    /// selected card ends up near the middle of the view.
    /// </summary>
    private void CreateStandardMaterialsUI()
    {
        float pos = 0;
        bool beforeSelected = true;

        foreach(Material m in GlobalManager.Instance.materialsInfo.materials)
        {
            // Materials up to two phases ahead are shown as previews; with phase 3, phases 0 to 5
            // appear.
            if(m.phase <= GlobalManager.Instance.phase + 2)
            {
                //Instanciamos
                GameObject materialInstance = Instantiate(collectionMaterialPrefab, containerStandardMaterials, false);

                //Comprobamos el nombre
                materialInstance.GetComponentInChildren<TextMeshProUGUI>().text = m.unlocked?m.materialName:"???";

                //Ajustamos la imagen
                Image image = materialInstance.transform.Find("Image").GetComponent<Image>();
                image.sprite = ObjectLoader.LoadMaterialObject(m.prefabName).GetComponent<Image>().sprite;

                // The alert badge appears only for unseen materials at or below the current phase,
                // and never for the one already selected.
                materialInstance.transform.Find("Alerta").gameObject.SetActive(m.toSee && m.phase != materialSelected && m.phase <= GlobalManager.Instance.phase);

                // Only unlocked materials get a click handler. Locked ones stay as black, unnamed
                // silhouettes that do nothing when clicked.
                if(m.unlocked)
                {
                    //Ponemos evento al boton
                    materialInstance.GetComponent<Button>().onClick.AddListener(() => 
                    {
                        if(m.toSee)
                        {
                            m.toSee = false;
                        }
                        materialInstance.transform.Find("Alerta").gameObject.SetActive(false);
                        ChangeMaterial(m); 
                        UpdateMaterialButtonColor(materialInstance);
                    });
                }
                else
                {
                    image.color = Color.black;
                }

                // If no card matches the selection, beforeSelected never turns false and every
                // card's width is added to the offset.
                if(m.phase == materialSelected)
                {
                    materialInstance.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("Seleccionado");
                    beforeSelected = false;
                }
                else if(beforeSelected)
                {
                    // Each card placed before the selected one moves the row left by its width
                    // plus spacing.
                    pos -= materialInstance.GetComponent<RectTransform>().sizeDelta.x + 20f; //20 es el spacing del layout group
                }
            }
        }

        // With two 200-wide cards before the selected one, pos is -(220+220) + 355 = -85, and the
        // container moves 85 units left.
        pos += 355f; //La mitad del ancho del contenedor
        
        RectTransform rt = containerStandardMaterials.GetComponent<RectTransform>();
        
        Vector3 localPos = rt.localPosition;
        localPos.x += pos;

        rt.localPosition = localPos;

        // Only one of the two row builders starts the weapon grid: this one when the selection is
        // a standard material, the special builder otherwise.
        if(materialSelected >= 0)
        {
            StartCoroutine(CreateWeaponsUI());
        }
    }

    /// <summary>
    /// Mirrors the standard row over specialMaterials, using its own container and scroll offset.
    /// </summary>
    private void CreateSpecialMaterialsUI()
    {
        float pos = 0;
        bool beforeSelected = true;

        //Materiales especiales
        foreach(SpecialMaterial m in GlobalManager.Instance.materialsInfo.specialMaterials)
        {
            if(m.phase <= GlobalManager.Instance.phase + 2)
            {
                //Instanciamos
                GameObject materialInstance = Instantiate(collectionMaterialPrefab, containerSpecialMaterials, false);

                //Comprobamos el nombre
                materialInstance.GetComponentInChildren<TextMeshProUGUI>().text = m.unlocked?m.materialName:"???";

                //Ajustamos la imagen
                Image image = materialInstance.transform.Find("Image").GetComponent<Image>();
                image.sprite = ObjectLoader.LoadMaterialObject(m.prefabName).GetComponent<Image>().sprite;

                materialInstance.transform.Find("Alerta").gameObject.SetActive(m.toSee && m.phase != materialSelected && m.phase <= GlobalManager.Instance.phase);

                if(m.unlocked)
                {
                    //Ponemos evento al boton
                    materialInstance.GetComponent<Button>().onClick.AddListener(() => 
                    {
                        if(m.toSee)
                        {
                            m.toSee = false;
                        }
                        materialInstance.transform.Find("Alerta").gameObject.SetActive(false);
                        ChangeMaterial(m);
                        UpdateMaterialButtonColor(materialInstance); 
                    });
                }
                else
                {
                    image.color = Color.black;
                }

                if(m.phase == materialSelected)
                {
                    materialInstance.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("Seleccionado");
                    beforeSelected = false;
                }
                else if(beforeSelected)
                {
                    pos -= materialInstance.GetComponent<RectTransform>().sizeDelta.x + 20f; //20 es el spacing del layout group
                }
            }
        }

        pos += 355f; //La mitad del ancho del contenedor
        
        RectTransform rt = containerSpecialMaterials.GetComponent<RectTransform>();
        
        Vector3 localPos = rt.localPosition;
        localPos.x += pos;

        rt.localPosition = localPos;

        if(materialSelected < 0)
        {
            StartCoroutine(CreateWeaponsUI());
        }
    }

    /// <summary>
    /// Marks the clicked card as selected and every other card in both rows as deselected, so only
    /// one card looks selected across both rows.
    /// </summary>
    private void UpdateMaterialButtonColor(GameObject materialInstance)
    {
        for(int i = 0; i < containerStandardMaterials.childCount; i++)
        {
            containerStandardMaterials.GetChild(i).GetComponent<Image>().sprite = ObjectLoader.LoadSprite(containerStandardMaterials.GetChild(i).gameObject == materialInstance?"Seleccionado":"Deseleccionado");
        }

        for(int i = 0; i < containerSpecialMaterials.childCount; i++)
        {
            containerSpecialMaterials.GetChild(i).GetComponent<Image>().sprite = ObjectLoader.LoadSprite(containerSpecialMaterials.GetChild(i).gameObject == materialInstance?"Seleccionado":"Deseleccionado");
        }
    }

    /// <summary>
    /// Rebuilds the weapon grid for materialSelected, listing common weapons, then rare ones, then
    /// the legendary one if it qualifies, and finally asks GlobalManager to check the gallery.
    /// </summary>
    private IEnumerator CreateWeaponsUI()
    {
        //Destruimos todos los que hubiera antes
        for(int i = 0; i < collectionWeaponContainer.childCount; i++)
        {
            Destroy(collectionWeaponContainer.GetChild(i).gameObject);
        }

        bool checkGallery = false;

        Material m;

        //El material se selecciona y se instancian los pesos pertinentes
        if(materialSelected >= 0)
        {
            // A negative selection is looked up among the special materials, whose phases are
            // negative.
            m = GlobalManager.Instance.materialsInfo.materials.Find(x => x.phase == materialSelected);
        }
        else
        {
            m = GlobalManager.Instance.materialsInfo.specialMaterials.Find(x => x.phase == materialSelected);
        }

        List<Weapon> commonWeapons = new List<Weapon>();
        List<Weapon> rareWeapons = new List<Weapon>();

        commonWeapons = m.weapons.FindAll(x => x.rarity == Weapon.Rarity.Common);
        int unlockedCommon = 0;
        rareWeapons = m.weapons.FindAll(x => x.rarity == Weapon.Rarity.Rare);
        int unlockedRare = 0;

        //Instanciar armas comunes
        foreach(Weapon w in commonWeapons)
        {
            CreateWeapon(w);

            // A weapon shown for the first time is marked created and followed by a 0.15 s pause,
            // so new cards appear one by one; cards seen before appear at once.
            if(!w.created)
            {
                w.created = true;
                yield return new WaitForSeconds(.15f);

                if(!checkGallery)
                {
                    checkGallery = true;
                }
            }

            if(w.unlocked)
            {
                unlockedCommon++;
            }
        }

        //Instanciar armas raras
        foreach(Weapon w in rareWeapons)
        {
            CreateWeapon(w);

            if(!w.created)
            {
                w.created = true;
                yield return new WaitForSeconds(.15f);

                if(!checkGallery)
                {
                    checkGallery = true;
                }
            }
            
            if(w.unlocked)
            {
                unlockedRare++;
            }
        }

        //Instancia legendaria
        if(unlockedCommon >= 3 && unlockedRare >= 2)
        {
            // The legendary weapon shows only after at least 3 common and 2 rare weapons of this
            // material are unlocked. It gets no pause even when it is new.
            Weapon w = m.weapons.Find(x => x.rarity == Weapon.Rarity.Legendary);

            CreateWeapon(w);

            if(!w.created)
            {
                w.created = true;

                if(!checkGallery)
                {
                    checkGallery = true;
                }
            }
        }

        // The gallery is checked when any weapon was shown for the first time, or when
        // GlobalManager already reports a pending gallery alert.
        if(checkGallery || GlobalManager.Instance.GalleryAlert())
        {
            GlobalManager.Instance.CheckGallery();
        }
    }

    /// <summary>
    /// Each card gets ShowWeaponInfo as its callback, so clicking a card opens the detail popup for
    /// that weapon.
    /// </summary>
    private void CreateWeapon(Weapon w)
    {
        GameObject weaponInstance = Instantiate(collectionWeaponPrefab, collectionWeaponContainer, false);

        weaponInstance.GetComponent<CollectionWeaponController>().SetWeapon(w, ShowWeaponInfo);
    }

    private void ChangeMaterial(Material m)
    {
        // Clicking the material that is already selected does nothing. This also absorbs the click
        // that ShowPanel simulates on the saved selection at startup, so the grid is not built
        // twice.
        if(this.materialSelected == m.phase)
        {
            return;
        }

        this.materialSelected = m.phase;
        // An earlier grid still appearing stops, so only the new material's weapons are added.
        StopAllCoroutines();
        StartCoroutine(CreateWeaponsUI());
    }

    /// <summary>
    /// Fills in the popup's name, icon and rarity background, then hides the main panel through its
    /// CanvasGroup alpha while the popup is shown.
    /// </summary>
    public void ShowWeaponInfo(Weapon w)
    {
        weaponInfoName.text = w.name;

        weaponInfoIcon.sprite = ObjectLoader.LoadWeaponObject(w.prefabName).GetComponent<Image>().sprite;

        // The background sprite name is built from the rarity, for example "r_Rare".
        weaponInfoBackground.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("r_" + w.rarity.ToString());

        weaponInfo.SetActive(true);
        panelCanvas.alpha = 0;
    }

    /// <summary>
    /// Undoes ShowWeaponInfo: hides the popup and makes the main panel visible again.
    /// </summary>
    public void HideWeaponInfo()
    {
        weaponInfo.SetActive(false);
        panelCanvas.alpha = 1;
    }

    public void ShowPanel(string id)
    {
        // The special tab stays locked, with a message, while the phase is 3 or lower and the
        // evolution level is 1 or lower; in that case nothing else changes and no sound plays.
        if(string.Equals(id, "Special") && GlobalManager.Instance.phase <= 3 && GlobalManager.Instance.evolution.lvl <= 1)
        {
            GameManager.Instance.alerter.ActivateAlert(Alerter.Position.Middle, "Event will unlock after phase 4 \"Iron\" is completed.", "", 400);
        }
        else
        {
            // Restyles every tab: the active one is wider, uses the selected sprite and material,
            // and cannot be clicked. The ScrollRect is pointed at its panel.
            Array.ForEach(buttons, x => 
            {
                bool activePanel = string.Equals(x.id, id);
                x.panel.SetActive(activePanel);
                x.rectTransform.sizeDelta = new Vector2(activePanel?btnSelectedWidth:btnUnselectedWidth, btnHeight);
                x.image.sprite = (activePanel?btnSelectedImage:btnUnselectedImage);
                x.button.interactable = !activePanel;
                x.text.fontMaterial = (activePanel?btnSelectedMaterial:btnUnselectedMaterial);
                if(activePanel)
                {
                    scrollRectMaterials.content = x.panel.GetComponent<RectTransform>();
                }
                //Seleccionar material
                if(string.Equals(id, "Standard"))
                {
                    // Opening the standard tab clicks the card at the saved selection's index, or
                    // at the current phase when the saved value is negative. Opening the special
                    // tab clicks the first special card.
                    int selected = GlobalManager.Instance.materialSelected;
                    containerStandardMaterials.GetChild(selected<0?GlobalManager.Instance.phase:selected).GetComponent<Button>().onClick.Invoke();
                }
                else if(string.Equals(id, "Special"))
                {
                    containerSpecialMaterials.GetChild(0).GetComponent<Button>().onClick.Invoke();
                }
            });

            AudioManager.Instance.Play("PressedButton", false, false);
        }
    }

    /// <summary>
    /// Wires each tab button to ShowPanel with that tab's own id.
    /// </summary>
    private void LoadButtonsEvent()
    {
        Array.ForEach(buttons, x => 
        {
            x.button.onClick.AddListener(() => ShowPanel(x.id));
        });
    }
}
