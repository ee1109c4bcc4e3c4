using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PotionTimer : MonoBehaviour
{
    #region Attributes

    // Text with remaining time
    [SerializeField] private Text potionTimeRemaining;

    // Image with the item image
    [SerializeField] private Image potionIcon;

    // Local value of a Potion
    Potion _potion;

    // Time to wait for the next iteration of the coroutine
    private float yieldWaitTime = 0.5f;

    #endregion

    #region Methods

    /// <summary>
    /// Function to init the info of that Potion
    /// </summary>
    /// <param name="p"> Potion </param>
    public void SetUp(Potion p)
    {
        _potion = p;
        potionIcon.sprite = _potion.icon;
        potionTimeRemaining.text = _potion.duration.ToString();
        StartCoroutine(TimerPotion());
    }

    /// <summary>
    /// Coroutine to count the remaining time
    /// </summary>
    private IEnumerator TimerPotion()
    {
        // Starting from elapsed time lets a potion that was already partly used resume where it
        // left off, e.g. duration 60 and remainingTime 45 gives timePassed 15.
        float timePassed = _potion.duration - _potion.remainingTime; // get the time passed till this Coroutine starts

        // Check if the Potion is active and the remainder is lower that then duration
        while (_potion.isActive)
        {
            // While Blocker.stopSmashAndExtasis is set the countdown is frozen: neither the time
            // nor the text advances.
            if (timePassed < _potion.duration && !Blocker.stopSmashAndExtasis)
            {

                _potion.remainingTime = _potion.duration - timePassed;

                potionTimeRemaining.text = string.Empty;

                // Rounding up keeps the label from showing zero while part of a second is still
                // left, e.g. 0.3 seconds shows as 1.
                int timeToConvert = (int)Mathf.Ceil(_potion.remainingTime);
                int minutes = timeToConvert / ValdaTro.Constants.SecondsInMinute;
                int seconds = timeToConvert - (minutes * ValdaTro.Constants.SecondsInMinute);

                // Minutes are shown only when non-zero, so 75 seconds reads "1:15" and 9 seconds
                // reads "9".
                potionTimeRemaining.text += minutes > 0 ? minutes.ToString(minutes > 9 ? "00" : "0") + ":" : string.Empty;
                // Seconds get two digits after a minute part or above 9, so 60 seconds reads
                // "1:00"; a remainder of zero with no minutes leaves the label empty.
                potionTimeRemaining.text += minutes > 0 || seconds > 0 ? seconds.ToString(seconds > 9 || minutes > 0 ? "00" : "0") : string.Empty;

                // wait and increment the timePassed for the next iteration
                yield return new WaitForSeconds(yieldWaitTime);
                // Time advances by the fixed step rather than by measured time, so the countdown
                // follows the yield interval.
                timePassed += yieldWaitTime;
            }
            else if (!Blocker.stopSmashAndExtasis)
            {
                // The loop depends on EffectFinished clearing isActive; if it does not, the loop
                // runs again in the same frame without yielding.
                _potion.EffectFinished();
            }
            else
            {
                // Yielding while blocked keeps the coroutine from spinning in a single frame.
                yield return null;
            }
        }

        // The cleanup runs only after isActive turns false, and the timer object destroys itself
        // last.
        GameManager.Instance.OnPotionEnded.Invoke();
        GlobalManager.Instance.blacksmith.UpdatePassives();
        GlobalManager.Instance.blacksmith.RemovePotion(_potion);
        _potion.Recharge();
        Destroy(this.gameObject);
    }

    #endregion
}
