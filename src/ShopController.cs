using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// This Class Manage the UI of the shop with all the skins and buttons
/// </summary>
public class ShopController : MonoBehaviour
{
    #region Enums

    // Enum to the type of the money of each skin
    public enum MoneyType
    {
        Gold,
        Gems,
        Tokens
    }

    // Delegate to call event when a type of skin has been bought
    public delegate void OnSkinChanged();

    #endregion

    #region Class

    // Class to represent all the information of a button in the shop
    [System.Serializable]
    public class ButtonInfo
    {
        // id that reference what panel view corresponds with that button
        public string id;

        // Panel that the button change
        public GameObject panel;

        // Reference to other peripherals
        public RectTransform rectTransform;
        public Image image;
        public Button button;
        public TextMeshProUGUI text;
    };

    #endregion

    #region Attributes

    // List of buttons in the up part of the panel
    [SerializeField] private ShopController.ButtonInfo[] buttons;

    // List of buttons in the up part of the panel
    [SerializeField] private ShopController.ButtonInfo[] buttonsSkins;

    [Header("Extra info")]
    // the id to the panel and button show at the start of the scene
    public string startPanel;
    public string startSkinPanel;

    // the sprites and materials of the active or inactive button
    public Sprite btnSelectedImage;
    public Sprite btnUnselectedImage;

    public UnityEngine.Material btnSelectedMaterial;
    public UnityEngine.Material btnUnselectedMaterial;

    // Scroll rect with the skins sections
    [SerializeField] private ScrollRect scrollSkins;

    [Header("Skin Variables")]
    // Prefab of a button
    [SerializeField] GameObject skinPrefab;

    // Sections to spawn all the skins
    [SerializeField] Transform skinTalkorContainer;
    [SerializeField] Transform skinValaContainer;
    [SerializeField] Transform skinBackgroundContainer;

    [Header("Skin Preview")]
    // Section with skins preview
    [SerializeField] GameObject skinPreviewContainer;
    [SerializeField] Image skinPreview;
    [SerializeField] TextMeshProUGUI skinText;
    [SerializeField] TextMeshProUGUI infoSkinPreview;

    public OnSkinChanged onPlayerSkinChanged;
    public OnSkinChanged onBackgroundSkinChanged;

    // Local Ref to SkinController
    SkinController skinController;

    // the size of the buttons
    public float btnSelectedWidth = 560, btnUnselectedWidth = 291, btnHeight = 120;

    #endregion

    #region Methods

    /// <summary>
    /// Singleton to allow other scripts get access to this script
    /// </summary>
    public static ShopController Instance { get; private set; }

    /// <summary>
    /// Function at the awake time
    /// </summary>
    private void Awake()
    {
        // The first instance becomes the singleton; any later one destroys its own object.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Function at the start of the scene
    /// </summary>
    private void Start()
    {
        // Get skin al the list of skins
        skinController = GameManager.Instance.GetComponent<SkinController>();

        // Load a event of the first time
        LoadButtonsEvent();

        // Spawn the skins in the panel
        CreateSkins();

        // show the first panel
        ShowPanel(startPanel);

        // Both panel calls play the button sound, so opening the shop plays it twice.
        ShowPanelSkins(startSkinPanel);
    }

    /// <summary>
    /// Function to change the active panel and the active button in the up section of the panel
    /// </summary>
    /// <param name="id"> the name id of what panel open later </param>
    public void ShowPanel(string id)
    {
        // search for all buttons
        System.Array.ForEach(buttons, x =>
        {
            // if found active the panel and the button link to it
            bool panelActivate = string.Equals(x.id, id, System.StringComparison.OrdinalIgnoreCase);
            x.panel.SetActive(panelActivate);
            // The active tab is widened (560 against 291 by default) and made non-interactable so
            // it cannot be clicked again.
            x.rectTransform.sizeDelta = new Vector2(panelActivate ? btnSelectedWidth : btnUnselectedWidth, btnHeight);
            x.image.sprite = panelActivate ? btnSelectedImage : btnUnselectedImage;
            x.button.interactable = !panelActivate;
            x.text.fontMaterial = panelActivate ? btnSelectedMaterial : btnUnselectedMaterial;
        });

        // play the sound
        AudioManager.Instance.Play("PressedButton", false);
    }

    /// <summary>
    /// Function to change the active panel and the active button in the up section of the panel
    /// </summary>
    /// <param name="id"> the name id of what panel open later </param>
    public void ShowPanelSkins(string id)
    {
        System.Array.ForEach(buttonsSkins, x =>
        {
            // if found active the panel and the button link to it
            bool panelActivate = string.Equals(x.id, id, System.StringComparison.OrdinalIgnoreCase);
            x.panel.SetActive(panelActivate);
            x.image.sprite = panelActivate ? btnSelectedImage : btnUnselectedImage;
            x.button.interactable = !panelActivate;
            x.text.fontMaterial = panelActivate ? btnSelectedMaterial : btnUnselectedMaterial;

            // change the contect of the scroll rect for skins
            if (panelActivate)
            {
                // The scroll view is pointed at the active skin panel, so the panel needs a
                // RectTransform.
                scrollSkins.content = x.panel.GetComponent<RectTransform>();
            }
        });

        // play the sound
        AudioManager.Instance.Play("PressedButton", false);
    }

    /// <summary>
    /// Function to load the buttons in the up part of the panel to add the use of the ShowPanel()
    /// </summary>
    private void LoadButtonsEvent()
    {
        // Load all the buttons in the up part of the panel
        System.Array.ForEach(buttons, x => { x.button.onClick.AddListener(() => { ShowPanel(x.id); }); });
        // The listeners capture each ButtonInfo, so a click opens that button's own id.
        System.Array.ForEach(buttonsSkins, x => { x.button.onClick.AddListener(() => { ShowPanelSkins(x.id); }); });
    }

    /// <summary>
    /// Fires both change events so every skin entry re-reads its bought, price and affordability
    /// state.
    /// </summary>
    public void UpdateAllSkins()
    {
        if (onBackgroundSkinChanged != null)
            onBackgroundSkinChanged();

        if (onPlayerSkinChanged != null)
            onPlayerSkinChanged();
    }
    /// <summary>
    /// Function to spawn all skins in the panel showing
    /// </summary>
    private void CreateSkins()
    {
        // SetSkinData subscribes each entry to the change events, so this must run after Awake has
        // set Instance.
        System.Array.ForEach(skinController.GetTalkorSkins(), x =>
        {
            var go = Instantiate(skinPrefab, skinTalkorContainer, false);
            ProductSkinController psc = go.GetComponent<ProductSkinController>();
            psc.SetSkinData(x);
        });

        System.Array.ForEach(skinController.GetValaSkins(), x =>
        {
            var go = Instantiate(skinPrefab, skinValaContainer, false);
            ProductSkinController psc = go.GetComponent<ProductSkinController>();
            psc.SetSkinData(x);
        });

        System.Array.ForEach(skinController.GetBackgroundSkins(), x =>
        {
            var go = Instantiate(skinPrefab, skinBackgroundContainer, false);
            ProductSkinController psc = go.GetComponent<ProductSkinController>();
            psc.SetSkinData(x);
        });
    }

    public void BuySkin(Skin skin, MoneyType type)
    {
        // the player has money enough

        if (skin.Gems <= GlobalManager.Instance.gems && type == MoneyType.Gems
            ||
            skin.Tokens <= GlobalManager.Instance.tokens && type == MoneyType.Tokens
            )
        {
            AudioManager.Instance.Play("Upgrade", false);

            if (type == MoneyType.Gems)
            {
                GlobalManager.Instance.RemoveGems(skin.Gems);
            }
            else if (type == MoneyType.Tokens)
            {
                GlobalManager.Instance.RemoveTokens(skin.Tokens);
            }

            // The bought flag is set after the charge and before listeners run, so the refreshed
            // UI shows the skin as owned.
            skin.bougth = true;

            if (skin is PlayerSkin)
            {
                DataManager.Instance.PlayerSkinBought(skin.name);

                // Player need to select get this skin to equip it
                skinController.LoadPlayerSkin(skin.name);

                // call every element listening the changes
                if (onPlayerSkinChanged != null)
                    onPlayerSkinChanged();
            }
            else if (skin is BackgroundSkin)
            {
                DataManager.Instance.BackgroundSkinBought(skin.name);

                // Player need to select get this skin to equip it
                skinController.LoadBackgroundSkin(skin.name);

                // call every element listening the changes
                if (onBackgroundSkinChanged != null)
                    onBackgroundSkinChanged();
            }

            AnalyticsHelper.SkinBought(skin.name, type == MoneyType.Gems);
        }
    }

    public void SelectSkin(Skin skin)
    {
        if (skin is PlayerSkin)
        {
            // Reloading and notifying happen only when the chosen skin is not already equipped.
            if (!skinController.isThisPlayerSkinEquiped(skin.name))
            {
                skinController.LoadPlayerSkin(skin.name);

                // call every element listening the changes
                if (onPlayerSkinChanged != null)
                    onPlayerSkinChanged();
            }
        }
        else if (skin is BackgroundSkin)
        {
            if (!skinController.isThisBackgroundSkinEquiped(skin.name))
            {
                skinController.LoadBackgroundSkin(skin.name);

                // call every element listening the changes
                if (onBackgroundSkinChanged != null)
                    onBackgroundSkinChanged();
            }
        }
    }

    public void ShowSkinPreview(Skin skin)
    {
        skinPreview.sprite = skin.previewImage;
        // The title always uses the " Skin" suffix; ProductSkinController only opens the preview
        // for player skins.
        skinText.text = skin.name + " Skin";
        infoSkinPreview.text = skin.info;
        skinPreviewContainer.SetActive(true);

        if (skin is PlayerSkin)
        {
            AudioManager.Instance.Play((skin as PlayerSkin).sounds.hello);
        }
    }

    public void HideSkinPreview()
    {
        skinPreviewContainer.SetActive(false);
    }

    public bool isPlayerSkinEquiped(Skin skin)
    {
        return skinController.isThisPlayerSkinEquiped(skin.name);
    }

    public bool isBackgroundSkinEquiped(Skin skin)
    {
        return skinController.isThisBackgroundSkinEquiped(skin.name);
    }
    #endregion
}
