using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TipController : MonoBehaviour
{

    /// <summary>
    /// Variables
    /// </summary>
    #region Variables

    [Header("Tips")]
    [SerializeField] private TipsSO tips;

    [SerializeField] private TextMeshProUGUI tipText;

    public int previousTip = -1;

    #endregion

    /// <summary>
    /// Methods
    /// </summary>
    #region Methods

    private void Start()
    {
        NewTip();
    }

    // Chooses a tip from the list and sets it as the current active tip
    public void NewTip()
    {
        // The loop retries until the tip differs from the previous one; with one tip any pick is
        // accepted.
        bool tipSuccess = false; // Keep trying a random tip until found a new one
        int random = 0;
        while (!tipSuccess)
        {
            // With an empty tip list Range returns 0 and the indexing below throws.
            random = UnityEngine.Random.Range(0, tips.tips.Length);

            // Check if the new tip is not the same as the previous
            if (random != previousTip || tips.tips.Length <= 1)
            {
                previousTip = random;
                tipSuccess = true;
            }
        }
        tipText.text = tips.tips[random];
    }

    #endregion

}
