/*
 * Shows what the blacksmith earned while the game was closed or in the background, then hands over
 * to the daily reward. At Start the gap is measured from DataManager's saved close time, and on
 * resume from the stored pause time. Earnings are capped by GoldCheck, doubled for the pro version
 * or after a rewarded ad, and paid out as coin animations when the player accepts, after which the
 * panel closes and the daily reward starts.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using ValdaTro;
using System.Collections;

public class ServantManager : MonoBehaviour {

    // SINGLETON
    public static ServantManager Instance { get; private set; }

    [Header("Information")]
    public float minimunTime = 300f;        // 5 minutes minimun to show servant
    
    [SerializeField]
    private GameObject servantEarningsPanel;
    [SerializeField]
    private TextMeshProUGUI goldMessage;
    [SerializeField]
    private Button acceptButton;
    [SerializeField]
    private Button watchAdButton;
    [SerializeField]
    private RectTransform goldSpawnPoint;
    [SerializeField]
    private TextMeshProUGUI gemsMessage;
    [SerializeField]
    private Transform gemsIcon;
    [SerializeField]
    private DailyReward dailyReward;

    float earnedGold;
    float earnedGems;
    DateTime pausedTime;

    void Awake() {
        //Singleton       
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Resuming from the background measures time away from the moment of pausing, not from the
    /// last close. The resume Unity sends at launch, with no pause before it, is left to Start.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if (paused) {
            // Save the time when it is paused/minimized
            pausedTime = DateTime.Now;
        } else if (pausedTime != default(DateTime)) {
            // Application re-opened, find weapons time                       
            ShowServantWeaponsInfo(DateTime.Now, pausedTime);
            AudioManager.Instance.Play(AudioManager.hello, false, false);
        }
    }

    void Start() {
        ShowServantWeaponsInfo(DateTime.Now, DataManager.Instance.GetClosedTime());
    }

    //If it took more than X time show earnings
    void ShowServantWeaponsInfo(DateTime now, DateTime closeTime) {

        // Every path that shows no panel starts the daily reward at once; with the default 300, an
        // absence of 299 seconds is skipped, as is any absence while the tutorial is missing or
        // active.
        if (TutorialManager.Instance == null || TutorialManager.Instance.isActive || now.Subtract(closeTime).TotalSeconds < minimunTime) {
            dailyReward.StartDailyReward();
            return;
        }

        earnedGold = GlobalManager.Instance.blacksmith.GetGoldWhileOut(now, closeTime);
        earnedGold = GoldCheck(earnedGold);
        if (earnedGold <= 0) {
            dailyReward.StartDailyReward();
            return;
        }

        // Pro players get double gold up front, and the ad button that would double it again is
        // hidden.
        if (GlobalManager.Instance.proVersion) {
            earnedGold *= 2;
            watchAdButton.gameObject.SetActive(false);
        }

        goldMessage.text = NumberFormat.AdjustNumber(earnedGold);

        //Show / Hide Gems
        gemsMessage.gameObject.SetActive(false);
        gemsIcon.gameObject.SetActive(false);
        // Gems are reset on each showing, so without pro or without gem income none are paid at
        // close.
        earnedGems = 0;
        if (DataManager.Instance.ProVersion) {
            earnedGems = GlobalManager.Instance.blacksmith.GetGemsWhileOut(now, closeTime);
            if (earnedGems > 0) {
                gemsMessage.gameObject.SetActive(true);
                gemsIcon.gameObject.SetActive(true);
                gemsMessage.text = earnedGems.ToString();
            }
        }

        servantEarningsPanel.SetActive(true);

        Blocker.BlockSmash();
        // Clearing before adding keeps repeated resumes from stacking handlers, and the handler
        // removes itself after one click.
        acceptButton.onClick.RemoveAllListeners();
        acceptButton.onClick.AddListener(() => {
            CloseServantInfo();
            acceptButton.onClick.RemoveAllListeners();
        });
    }

    float GoldCheck(float gold) {
        Passive[] passives = GlobalManager.Instance.blacksmith.passives;
        // Gold is capped at the passive at index 4 times the one at index 3 times 3600. Example:
        // values 2 and 1.5 give 10800, so 12000 earned returns 10800; if either slot holds another
        // passive type the cap is 0 and the caller shows no panel.
        float workTime = passives[4] is WorkTimePassive ? passives[4].Value() : 0;
        float goldPerSecond = passives[3] is GoldPerSecondPassive ? passives[3].Value() : 0;

        float result = workTime * goldPerSecond * 3600;
        return result >= gold ? gold : result;
    }

    public void CloseServantInfo() {
        //Instantiate Money
        CoinSpawner.Gold(earnedGold, goldSpawnPoint.position, true);           //Coins

        if (DataManager.Instance.ProVersion) {
            CoinSpawner.Gems(earnedGems, gemsIcon.position, true);
        }

        StartCoroutine(WaitForGoldAnimationToClose());        
    }

    /// <summary>
    /// The 0.8 second wait lets the coin animation play before input is unblocked and the panel
    /// hidden; the ad button is restored for the next showing.
    /// </summary>
    IEnumerator WaitForGoldAnimationToClose() {
        yield return new WaitForSeconds(0.8f);

        Blocker.RemoveBlockSmash();
        servantEarningsPanel.SetActive(false);

        //Reactivate Duplicate Button
        if (!watchAdButton.gameObject.activeSelf) {
            watchAdButton.gameObject.SetActive(true);
        }

        dailyReward.StartDailyReward();
    }

    //Use button
    public void WatchAdServantInfo() {
        AnalyticsHelper.VideoRequested("Servant");
        // On a completed ad the shown gold doubles again and the button hides so the bonus pays
        // once per showing; the failure callback does nothing.
        UnityAdsManager.Instance.RewardVideo(() => {
            earnedGold *= 2;
            goldMessage.text = NumberFormat.AdjustNumber(earnedGold) + " Gold";
            watchAdButton.gameObject.SetActive(false);
        }, () => { }, "DuplicateGold");
    }
}
