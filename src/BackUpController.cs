/*
 * Shows what the cloud save holds and lets the player load it or delete it. UpdateUI fetches the
 * stored time vortex and phase from GPG_CloudSaveSystem through ref parameters. It then either
 * disables the load button or shows the numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BackUpController : MonoBehaviour
{

    public Button yesButton;
    public Button cancelButton;
    public TextMeshProUGUI gameInfoText;
    public TextMeshProUGUI title;

    private void Start()
    {
        if (gameInfoText != null)
        {
            UpdateUI();
        }
    }
    /// <summary>
    /// Both buttons are disabled before the load starts, so they cannot be pressed again while it
    /// runs.
    /// </summary>
    public void LoadGameFromCloud()
    {
        // Disable UI
        this.yesButton.interactable = false;
        this.cancelButton.interactable = false;
        GPG_CloudSaveSystem.Instance.LoadFromCloud();
    }
    public void DestroyPanelAndOverride()
    {
        Destroy(gameObject);
    }

    void UpdateUI()
    {
        int currentPhase = 1;
        int timeVortex = 0;
        float targetGold = 0.0f;
        title.text = "Google Account Alert";
        GPG_CloudSaveSystem.Instance.GetCloudGameInfo(ref timeVortex, ref currentPhase);
        // A stored time vortex of 0 or less means no data. Shown values are offset: a stored
        // vortex 3 and phase 4 display "Time Vortex: 2 - Phase: 5".
        if (timeVortex - 1 < 0)
        {
            yesButton.interactable = false;
            gameInfoText.text = "No data.";
        }
        else
        {
            yesButton.interactable = true;
            gameInfoText.text = "Time Vortex: " + (timeVortex - 1) + " - Phase: " + (currentPhase + 1);

        }
    }
    public void DeleteCloud()
    {
        GPG_CloudSaveSystem.Instance.DeleteGame();
        // The panel re-reads the cloud info after the delete.
        UpdateUI();
    }
}
