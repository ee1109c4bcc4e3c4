/*
 * Shows one purchasable passive upgrade. SetPassive stores it and fills the labels and buy button.
 * UpdateUI writes title, icon, level, cost and values and swaps the level label for a cap message.
 * ButtonUI enables buying when gold covers the cost and no cap is reached. The upgrade handlers
 * buy through MaterialsManager or HammerManager and refresh the labels on success.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PassiveController : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI name;
    [SerializeField]
    Image iconImage;
    [SerializeField]
    TextMeshProUGUI level;
    [SerializeField]
    TextMeshProUGUI cost;
    [SerializeField]
    TextMeshProUGUI description;
    [SerializeField]
    TextMeshProUGUI currentValue;
    [SerializeField]
    TextMeshProUGUI nextValue;
    [SerializeField]
    Button buyButton;
    [SerializeField]
    ContentChildFitter fitter;

    Passive passive;

    public void SetPassive(Passive pas)
    {
        passive = pas;
        UpdateUI();
        ButtonUI();
    }

    /// <summary>
    /// Public Functions for Events!
    /// </summary>
    public void UpgradeShopPassive()
    {
        if (MaterialsManager.Instance.Buy(passive))
        {
            UpdateUI();
        }
    }
    public void UpgradeHammerPassive()
    {
        if (HammerManager.Instance.Buy(passive))
        {
            UpdateUI();
            HammerManager.Instance.UpdateUI();
        }
    }


    void UpdateUI()
    {
        name.text = passive.title;
        iconImage.sprite = passive.icon;
        level.text = "Lvl "+passive.lvl;
        cost.text = ValdaTro.NumberFormat.AdjustNumber(passive.GetPassiveCost(passive.lvl));
        description.text = passive.description;
        currentValue.text = passive.GetValue().ToString();
        nextValue.text = passive.GetNextValue().ToString();

        if (!passive.created)
        {
            GetComponent<Animator>().SetTrigger("Flow");
            passive.Created();
        }

        int phase = GlobalManager.Instance.phase;
        // Level 360, or an infinite or NaN next-level cost, shows Max. Otherwise caps depend on
        // type and phase. At phase 2, a GoldPerSecondPassive above level 60, (2+2)*15, and a
        // WorkTimePassive above level 30, (2+1)*10, show Max Phase. A WarehousePassive above 17
        // shows Max.
        if (passive.lvl >= 360 || float.IsInfinity(passive.GetPassiveCost(passive.lvl + 1)) || float.IsNaN(passive.GetPassiveCost(passive.lvl + 1)))
            level.text = "Max";
        else if (passive is GoldPerSecondPassive)
        {
            if (passive.lvl > (phase + 2) * 15)
                level.text = "Max Phase";
        }
        else if (passive is WorkTimePassive)
        {
            if (passive.lvl > (phase + 1) * 10)
                level.text = "Max Phase";
        }
        else if (passive is EvolvePassive)
        {
            currentValue.text = nextValue.text = string.Empty;
        }
        else if (passive is WarehousePassive)
        {
            if (passive.lvl > 17)
                level.text = "Max";
        }

        fitter.Reset();
    }

    void ButtonUI()
    {
        // Affordability is set first, then the same caps as UpdateUI can only turn it off. Evolve
        // passives have no cap here.
        buyButton.interactable = passive.GetPassiveCost(passive.lvl) <= GlobalManager.Instance.gold;

        int phase = GlobalManager.Instance.phase;
        if (passive.lvl >= 360 || float.IsInfinity(passive.GetPassiveCost(passive.lvl + 1)) || float.IsNaN(passive.GetPassiveCost(passive.lvl + 1)))
            buyButton.interactable = false;
        else if (passive is GoldPerSecondPassive)
        {
            if (passive.lvl > (phase + 2) * 15)
                buyButton.interactable = false;
        }
        else if (passive is WorkTimePassive)
        {
            if (passive.lvl > (phase + 1) * 10)
                buyButton.interactable = false;
        }
        else if (passive is WarehousePassive)
        {
            if (passive.lvl > 17)
                buyButton.interactable = false;
        }
    }
}
