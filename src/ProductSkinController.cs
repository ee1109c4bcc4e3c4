/*
 * Drives one shop card for a skin. SetSkinData stores the skin, fills the icon and name,
 * subscribes UpdateUI to the ShopController event for the skin's kind, then draws once. UpdateUI
 * sets buttons from the bought flag and discount type, then hands off to the bought or not-bought
 * painter. Buy and select clicks go to ShopController, whose events redraw every card of that
 * kind.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProductSkinController : MonoBehaviour
{
    [Header("Info")]
    [SerializeField] Image icon;
    [SerializeField] TextMeshProUGUI skinName;
    [SerializeField] TextMeshProUGUI previewText;
    [SerializeField] TextMeshProUGUI discount;

    [Header("Buy")]
    [SerializeField] TextMeshProUGUI priceGem1;
    [SerializeField] TextMeshProUGUI priceGem2;
    [SerializeField] TextMeshProUGUI priceToken;
    [SerializeField] Button buyTokenButton;
    [SerializeField] Button buyGemButton1;
    [SerializeField] Button buyGemButton2;

    [Header("Select")]
    [SerializeField] TextMeshProUGUI textSelect;
    [SerializeField] Button selectButton;
    [SerializeField] Image selectedImage;
    [SerializeField] Sprite skinSelected;
    [SerializeField] Sprite skinNotSelected;

    /// <summary>
    /// Set by SetSkinData; every other method reads it, so that call must come first.
    /// </summary>
    Skin _skin;

    public void SetSkinData(Skin skin)
    {
        _skin = skin;

        icon.sprite = skin.icon;
        // A PlayerSkin gets the suffix " Skin", any other skin " Background".
        skinName.text = skin.name + (skin is PlayerSkin ? " Skin" : " Background");

        // A skin of neither subtype subscribes to no event, so only the UpdateUI call below draws
        // it.
        if (skin is PlayerSkin)
            ShopController.Instance.onPlayerSkinChanged += UpdateUI;
        else if (skin is BackgroundSkin)
            ShopController.Instance.onBackgroundSkinChanged += UpdateUI;

        UpdateUI();
    }

    private void OnDestroy()
    {
        // Removes the same subscription SetSkinData added, so the singleton stops calling into a
        // destroyed card.
        if (_skin is PlayerSkin)
            ShopController.Instance.onPlayerSkinChanged -= UpdateUI;
        else if (_skin is BackgroundSkin)
            ShopController.Instance.onBackgroundSkinChanged -= UpdateUI;
    }

    public void BuySkinWithGems()
    {
        ShopController.Instance.BuySkin(_skin, ShopController.MoneyType.Gems);
    }

    public void BuySkinWithTokens()
    {
        ShopController.Instance.BuySkin(_skin, ShopController.MoneyType.Tokens);
    }

    public void SelectSkin()
    {
        ShopController.Instance.SelectSkin(_skin);
    }

    void UpdateUI()
    {
        selectButton.gameObject.SetActive(_skin.bougth);
        // Example: an unbought skin with a token discount shows gem button 2 and the token button;
        // with no discount or a non-token one it shows gem button 1.
        buyGemButton1.gameObject.SetActive(!_skin.bougth && (!_skin.discount.HasDiscount ||(_skin.discount.HasDiscount && !_skin.discount.IsTokensDiscount)));
        buyGemButton2.gameObject.SetActive(!_skin.bougth && (_skin.discount.HasDiscount && _skin.discount.IsTokensDiscount));
        buyTokenButton.gameObject.SetActive(!_skin.bougth && _skin.discount.HasDiscount && _skin.discount.IsTokensDiscount);

        if (!_skin.bougth)
            UpdateUI_SkinNotBought();
        else
            UpdateUI_SkinBought();
    }

    // Update UI when the skin is not bought
    void UpdateUI_SkinNotBought()
    {
        discount.gameObject.SetActive(_skin.discount.HasDiscount);

        // Reads the state just set, so text is written only when a discount exists.
        if (discount.gameObject.activeSelf)
        {
            if (_skin.discount.IsTokensDiscount)
                discount.text = "Winter sale until " + _skin.discount.EndDate();
            else
                discount.text = Mathf.CeilToInt(_skin.Discount() * 100) + "% discount until " + _skin.discount.EndDate();
        }

        // Same token-button rule as UpdateUI; the bought check is already false here.
        buyTokenButton.gameObject.SetActive(_skin.discount.HasDiscount && _skin.discount.IsTokensDiscount);

        // prices
        int gems = _skin.Gems;
        int token = _skin.Tokens;

        // Both gem labels show one price; UpdateUI decides which is visible.
        priceGem1.text = priceGem2.text = gems.ToString();
        priceToken.text = token.ToString();

        // Buy Check price
        bool gem = GlobalManager.Instance.hidden_gems >= gems;
        // Affordability compares against hidden_gems and hidden_tokens.
        buyGemButton1.interactable = buyGemButton2.interactable = gem;
        buyTokenButton.interactable = GlobalManager.Instance.hidden_tokens >= token;

        // Select UI
        selectedImage.sprite = skinNotSelected;

        // Preview Icon
        previewText.gameObject.SetActive(_skin is PlayerSkin);
    }

    // Update UI when the skin has been bought: preview, select, discount, etc.
    void UpdateUI_SkinBought()
    {
        // Discount
        bool hasDiscount = _skin.discount.HasDiscount && _skin is BackgroundSkin;

        discount.gameObject.SetActive(hasDiscount);
        // Only bought background skins with an active discount show the free-until text; others
        // clear it.
        discount.text = hasDiscount ? ("For free until " + _skin.discount.EndDate()) : string.Empty;

        // Select UI
        bool selected = _skin is PlayerSkin ? ShopController.Instance.isPlayerSkinEquiped(_skin) : ShopController.Instance.isBackgroundSkinEquiped(_skin);

        // An equipped skin hides its select button and shows the selected sprite.
        textSelect.text = selected ? "Equiped" : "Select";
        selectButton.gameObject.SetActive(!selected);
        selectedImage.sprite = selected ? skinSelected : skinNotSelected;

        // Preview Icon
        previewText.gameObject.SetActive(_skin is PlayerSkin);
    }

    public void ShowPreview()
    {
        // Preview opens only for player skins that have a preview image.
        if (_skin.previewImage != null && _skin is PlayerSkin)
            ShopController.Instance.ShowSkinPreview(_skin);
    }
}
