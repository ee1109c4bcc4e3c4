/*
 * Shows one potion in the shop. SetPotion stores it and fills the card and buy button, and Update
 * redraws the countdown each frame while the potion is active. BuyPotion spends gems before
 * handing the potion to PotionsManager. Locked potions show a question-mark icon and placeholder
 * text with no buy button. Potions that exclude each other disable each other's buy button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PotionController : MonoBehaviour
{

    private Potion _potion;

    [SerializeField] private Button buyButton;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private TextMeshProUGUI durationText;
    [SerializeField] private TextMeshProUGUI timerText;
    [SerializeField] private Image iconImage;

    /// <summary>
    /// Cleared while the potion is active, so Update refreshes this card and the manager once after
    /// it stops. Starting as true means nothing is refreshed until the potion has been seen active.
    /// </summary>
    private bool UIUpdated = true;

    // Update is called once per frame
    void Update()
    {
        if (_potion != null)
        {
            if (_potion.isActive)
            {
                this.timerText.text = string.Empty;
                // Remaining time is rounded up to whole seconds and shown as m:ss. Minutes under
                // 10 get one digit, and seconds get two digits once minutes show. With 60 seconds
                // per minute, 125.3 gives 2:06, 7.0 gives 7, and 0 gives an empty label.
                var totalSeconds = (int)Mathf.Ceil(_potion.remainingTime);
                var minutes = totalSeconds / ValdaTro.Constants.SecondsInMinute;
                var seconds = totalSeconds - (minutes * ValdaTro.Constants.SecondsInMinute);
                this.timerText.text += minutes > 0 ? minutes.ToString(minutes > 9 ? "00" : "0") + ":" : string.Empty;
                this.timerText.text += (minutes > 0 || seconds > 0) ? seconds.ToString(seconds > 9 || minutes > 0 ? "00" : "0") : string.Empty;
                UIUpdated = false;
            }
            else
            {
                if (!UIUpdated)
                {
                    UpdateUI();
                    PotionsManager.Instance.UpdateUI();

                    UIUpdated = true;
                }
            }
        }
    }

    public void SetPotion(Potion potion)
    {
        _potion = potion;
        UpdateUI();
        ButtonUI();
    }

    private void UpdateUI()
    {
        if (_potion == null)
        {
            return;
        }

        if (_potion.isUnlocked)
        {
            iconImage.sprite = _potion.icon;
            nameText.text = _potion.potionName;
            descriptionText.text = _potion.description;
            priceText.text = _potion.priceGems.ToString();
            var totalSeconds = (int)Mathf.Ceil(_potion.duration);
            var minutes = totalSeconds / ValdaTro.Constants.SecondsInMinute;
            var seconds = totalSeconds - (minutes * ValdaTro.Constants.SecondsInMinute);
            // Duration uses the same format plus min or secs. With 60 seconds per minute, 90
            // becomes Duration: 1:30min.
            this.durationText.text = "Duration: ";
            this.durationText.text += minutes > 0 ? minutes.ToString(minutes > 9 ? "00" : "0") + ":" : string.Empty;
            this.durationText.text += (minutes > 0 || seconds > 0) ? seconds.ToString(seconds > 9 || minutes > 0 ? "00" : "0") : string.Empty;
            this.durationText.text += minutes > 0 ? "min" : "secs";

            if (!_potion.created)
            {
                GetComponent<Animator>().SetTrigger("Flow");
                _potion.Created();
            }

            // An active potion hides the buy button and shows the countdown label in its place.
            if (_potion.isActive)
            {
                buyButton.gameObject.SetActive(false);
                timerText.enabled = true;
            }
            else
            {
                buyButton.gameObject.SetActive(true);
                timerText.enabled = false;
            }
        }
        else
        {
            iconImage.sprite = Resources.Load<Sprite>("Sprites/interrogacion");
            nameText.text = "???";
            descriptionText.text = "?????????????";
            buyButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Public Functions for Events!
    /// </summary>
    public void BuyPotion()
    {
        // The potion is used and both cards refreshed only when RemoveGems returns true.
        if (GlobalManager.Instance.RemoveGems(_potion.priceGems))
        {
            PotionsManager.Instance.UsePotion(_potion);
            UpdateUI();
            PotionsManager.Instance.UpdateUI();
        }
    }

    public void RemovePotion()
    {
    }

    private void ButtonUI()
    {
        // Rare Weapons and Common Weapons cannot be bought when the selected material has no
        // unlocked rare weapon, or while the other of the pair is active.
        var rareWeapons = GlobalManager.Instance.materialsInfo.GetSelectedMaterial().weapons.FindAll(x =>
        {
            return x.rarity == Weapon.Rarity.Rare && x.unlocked;
        });

        if (_potion.potionName == "Rare Weapons")
        {
            if (rareWeapons.Count == 0 ||
               GameManager.Instance.IsPotionActive("Common Weapons"))
            {
                this.buyButton.interactable = false;
                return;
            }
        }

        if (_potion.potionName == "Common Weapons")
        {
            if (GameManager.Instance.IsPotionActive("Rare Weapons") ||
                rareWeapons.Count == 0)
            {
                this.buyButton.interactable = false;
                return;
            }
        }

        // Rage Potion and Super Rage Potion block each other: each is disabled while the other is
        // in the blacksmith's potionsToDrink list and active.
        if (_potion.potionName == "Rage Potion")
        {
            if (GlobalManager.Instance.blacksmith.potionsToDrink.list.Find(x => x.potionName == "Super Rage Potion") &&
                GameManager.Instance.IsPotionActive("Super Rage Potion"))
            {
                this.buyButton.interactable = false;
                return;
            }
        }

        if (_potion.potionName == "Super Rage Potion")
        {
            if (GlobalManager.Instance.blacksmith.potionsToDrink.list.Find(x => x.potionName == "Rage Potion") &&
                GameManager.Instance.IsPotionActive("Rage Potion"))
            {
                this.buyButton.interactable = false;
                return;
            }
        }

        // With no exclusion hit, the button is enabled only when the gem balance covers the price.
        this.buyButton.interactable = _potion.priceGems <= GlobalManager.Instance.gems;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
        }
    }
}
