/*
 * Shows a passive's prestige panel and runs the evolve action. UpdateUI compares the current phase
 * with a per-level stage table and either shows the gem reward or the phases still needed,
 * enabling the button to match. Evolve buys the passive through HammerManager, resets the game,
 * reloads the game panel and queues an unlock that carries the reward.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EvolveController : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI name, description, upgrades, nextUpgrades, reward;
    [SerializeField] private Image gemRewardIcon;
    [SerializeField] private Button evolveButton;
    [SerializeField] private GameObject securityPanel;
    private Passive passive;
    private Animator anim;
    /// <summary>
    /// Blocks ChangeText until AnimationEnded clears it, so triggers don't stack during an
    /// animation.
    /// </summary>
    private bool animating;
    private bool showDescription = true;

    private void Start() {
        anim = GetComponent<Animator>();
    }

    public void SetPassive(Passive pas) {
        passive = pas;

        UpdateUI();
    }

    public void ChangeText() {
        if (animating) return;

        anim.SetTrigger((showDescription) ? "Upgrade" : "Description");
        showDescription = !showDescription;
        animating = true;
    }

    public void AnimationEnded() {
        animating = false;
    }

    public void Evolve() {
        if (HammerManager.Instance.Buy(passive)) {
            UpdateUI();
            int[] stages = { 4, 4, 8, 12, 18, 25 };
            // Uses lvl - 2 and stages[lvl - 1], one level below UpdateUI's reward formula, and
            // reads phase before GlobalManager.Reset runs.
            float extra = 50 * Mathf.Pow(2, passive.lvl - 2) + 10 * Mathf.Pow(3, passive.lvl - 2) * (GlobalManager.Instance.phase - stages[passive.lvl - 1]);

            GlobalManager.Instance.Reset(true);
            ObjectLoader.Instance.LoadSceneObject("GamePanel");
            Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Time_Vortex_Active, "Journey Completed!", string.Empty, null, true, extra);
            AudioManager.Instance.Play("Evolve", false, true);
            GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.PRESTIGE);

        }
    }

    public void ShowSecurityPanel() {
        // Moves the panel three levels up the hierarchy before showing it.
        securityPanel.transform.SetParent(transform.parent.parent.parent);
        securityPanel.SetActive(true);
    }

    private void UpdateUI() {
        // The Flow trigger fires only while created is false, and Created() is called right after
        // it.
        if (passive.created == false) {
            GetComponent<Animator>().SetTrigger("Flow");
            passive.Created();
        }

        name.text = passive.title;
        description.text = passive.description;

        upgrades.text = passive.GetValue();
        nextUpgrades.text = passive.GetNextValue();

        int[] stages = { 4, 4, 8, 12, 18, 25 };
        int actual = GlobalManager.Instance.phase;

        // At lvl 1 and phase 6 the stage is 4, so the reward is 50 * 1 + 10 * 1 * (6 - 4) = 70.
        if (stages[passive.lvl] <= actual) {
            reward.text = "Reward: " + (50 * Mathf.Pow(2, passive.lvl - 1) + 10 * Mathf.Pow(3, passive.lvl - 1) * (GlobalManager.Instance.phase - stages[passive.lvl]));
            gemRewardIcon.enabled = true;
            evolveButton.interactable = true;
        }
        else {
            // At lvl 2 and phase 5 the needed stage is 8, so the text reads "3 phases".
            int actualStage = stages[passive.lvl] - GlobalManager.Instance.phase;
            reward.text = "Find time vortex stone in: " + actualStage + ((actualStage > 1) ? " phases" : " phase");
            gemRewardIcon.enabled = false;
            evolveButton.interactable = false;
        }
    }
}
