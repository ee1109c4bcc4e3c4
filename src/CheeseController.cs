/*
 * Handles a selectable reward that pays gold or gems. Start works out the amount once and shows
 * it. Gold comes from the last-phase material's passive sell level, scaled for the current phase
 * and multiplied by 20 or 50. Gems are fixed at 25 or 125. CheeseSelected spawns the coins.
 */
using TMPro;
using UnityEngine;
using static Equations;

public class CheeseController : MonoBehaviour {

    [SerializeField] CheeseType cheeseType;
    [SerializeField] bool aLot;
    [SerializeField] TextMeshProUGUI amountText;

    float amount;

    private void Start()
    {
        switch (cheeseType)
        {
            case CheeseType.GOLD:
                int phase = GlobalManager.Instance.phase;
                amount = Equations.Merchant.SellPhaseMultiplier(
                    GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial().levelPassiveSell, phase);

                // For example, a scaled value of 10 becomes 500 when aLot is set and 200
                // otherwise.
                amount *= aLot ? 50 : 20;
                break;
            case CheeseController.CheeseType.GEMS:
                amount = aLot ? 125 : 25;
                break;
            default:
                break;
        }

        // NONE leaves amount at 0 and the label unchanged.
        if (cheeseType != CheeseType.NONE)
        {
            amountText.text = ValdaTro.NumberFormat.AdjustNumber(amount);
        }
    }

    /// <summary>
    /// The Parpadea trigger fires for every type, including NONE, which spawns nothing.
    /// </summary>
    void CheeseSelected(Transform trans) {
        GetComponent<Animator>().SetTrigger("Parpadea");
        switch (cheeseType) {
            case CheeseController.CheeseType.GOLD:
                CoinSpawner.Gold(amount, trans.position, aLot);
                break;
            case CheeseController.CheeseType.GEMS:
                CoinSpawner.Gems(amount, trans.position, true);
                break;
            default:
                break;
        }
    }

    enum CheeseType { NONE, GOLD, GEMS }
}
