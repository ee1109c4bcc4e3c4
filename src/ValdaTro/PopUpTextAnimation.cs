/*
 * Floating number label shown for hits, gold and gems. Each Set method first calls Reset to
 * restart the animator and restore the white colour and size 60, then writes the formatted amount
 * with its colour and fires its own animation trigger. DestroyText deactivates the object instead
 * of destroying it, so it can be shown again, and OnEnable then refills any missing component
 * references.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ValdaTro
{
    public class PopUpTextAnimation : MonoBehaviour
    {
        [Tooltip("Valores mínimo y máximo que se pueden alcanzar en X")]
        public float x_offset;
        [Tooltip("Valores mínimo y máximo que se pueden alcanzar en Y")]
        public float y_offset;

        [SerializeField] private Animator anim;
        [SerializeField] private TextMeshProUGUI uiText;

        RectTransform rectTrans;

        bool isGold;

        [Tooltip("Color de los números por defecto")]
        [ColorUsage(true)]
        public Color normalColor = Color.green;
        [Tooltip("Color de los números cuando se produce un crítico")]
        [ColorUsage(true)]
        public Color critickColor = Color.red;
        [Tooltip("Color de los números cuando se gana dinero")]
        [ColorUsage(true)]
        public Color goldColor = Color.yellow;
        [Tooltip("Color de los números cuando se gana gemas")]
        [ColorUsage(true)]
        public Color gemsColor = Color.white;

        /// <summary>
        /// Fills the cached references only when they are missing, so references set in the
        /// inspector are kept.
        /// </summary>
        private void OnEnable()
        {
            if (rectTrans == null)
                rectTrans = GetComponent<RectTransform>();

            if (uiText == null)
                uiText = GetComponentInChildren<TextMeshProUGUI>();
        }

        public void SetDamage(float amount, bool critik)
        {
            Reset();

            if (uiText == null)
                uiText = GetComponentInChildren<TextMeshProUGUI>();

            // The amount is formatted through NumberFormat.AdjustNumber.
            uiText.text = NumberFormat.AdjustNumber(amount);

            if (critik)
            {
                uiText.color = critickColor;
                // Critical hits get a larger font than the 60 set by Reset.
                uiText.fontSize = 80;
                anim.SetTrigger("DamageCritick");
            }
            else
            {
                uiText.color = normalColor;
                anim.SetTrigger("DamageLeft");
            }

            // COMO Branch SUCIO PARA PONER UN MOVIMIENTO ALEATORIO
            if (rectTrans == null)
                rectTrans = GetComponent<RectTransform>();

            // X is chosen fresh within plus or minus x_offset, while Y is offset from the current
            // position, so repeated use of the same label adds up its vertical shifts.
            Vector2 pos = new Vector2(Random.Range(-x_offset, x_offset), rectTrans.anchoredPosition.y + Random.Range(-y_offset, y_offset));
            rectTrans.anchoredPosition = pos;

        }

        public void SetGold(float amount)
        {
            Reset();
            if (uiText == null)
                uiText = GetComponentInChildren<TextMeshProUGUI>();

            isGold = true;
            uiText.text = "+" + NumberFormat.AdjustNumber(amount);
            uiText.color = goldColor;
            if (rectTrans == null)
                rectTrans = GetComponent<RectTransform>();
            // Gold always appears at a fixed spot a little below the anchor.
            rectTrans.anchoredPosition = new Vector2(0f, -10f);

            anim.SetTrigger("Gold");
        }

        /// <summary>
        /// Sets text and colour but fires no trigger of its own and leaves the position unchanged
        /// after the Restart from Reset.
        /// </summary>
        public void SetGems(float amount)
        {
            Reset();
            if (uiText == null)
                uiText = GetComponentInChildren<TextMeshProUGUI>();

            isGold = true;
            uiText.text = "+" + NumberFormat.AdjustNumber(amount);
            uiText.color = gemsColor;
        }

        public void Reset()
        {
            anim.SetTrigger("Restart");
            isGold = false;
            uiText.color = Color.white;
            uiText.fontSize = 60;
        }

        /// <summary>
        /// Deactivating rather than destroying keeps the object for reuse.
        /// </summary>
        public void DestroyText()
        {
            this.gameObject.SetActive(false);
        }
    }
}
