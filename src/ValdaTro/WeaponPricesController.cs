using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ValdaTro
{
    public class WeaponPricesController : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Text holding the name of the material
        /// </summary>
        [SerializeField] private TextMeshProUGUI title;

        /// <summary>
        /// Text holding the value of the current price for the next upgrade
        /// </summary>
        [SerializeField] private TextMeshProUGUI currentPrice;

        /// <summary>
        /// Text holding the value of the future price for the next upgrade
        /// </summary>
        [SerializeField] private TextMeshProUGUI futurePrice;

        /// <summary>
        /// Arrow pointing the upgrade
        /// </summary>
        [SerializeField] private Image arrowImage;

        #endregion

        #region Functions

        /// <summary>
        /// Function to set a price of a material showed in the webs asset
        /// </summary>
        /// <param name="w"> weapon holding the values </param>
        /// <param name="value"> current price value </param>
        /// <param name="nextValue"> future price value </param>
        public void SetPrice(Weapon w, float value, float nextValue)
        {
            if (w.unlocked)
            {
                title.text = w.type.ToString();
                // The price is scaled by the weapon multiplier and rounded before formatting, e.g.
                // 12.4 × 1.5 = 18.6 gives 19.
                currentPrice.text = NumberFormat.AdjustNumber(Mathf.Round(value * w.priceMultiplier));
                futurePrice.text = NumberFormat.AdjustNumber(Mathf.Round(nextValue * w.priceMultiplier));
                arrowImage.enabled = true;
            }
            else
            {
                title.text = "???";
                currentPrice.text = string.Empty;
                futurePrice.text = string.Empty;
                // The arrow is hidden for locked weapons and shown again for unlocked ones.
                arrowImage.enabled = false;
            }
        }

        #endregion
    }
}
