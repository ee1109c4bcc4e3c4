/*
 * Creates missions on a timer, pays rewards and advances game phases. TimerMission works out how
 * many seconds have passed since the stored dateMission timestamp, creates every mission that time
 * already covers, then counts up one second at a time toward the next one. CanCreateMission
 * decides from the missionsInfo counters, the current list and the next MissionSO's type. A
 * completed boss mission calls NextPhase, which unlocks content, reports analytics and clears the
 * list. State is read from and written back to GlobalManager and DataManager, and the board
 * screen, when open, gets the timer text through MissionsBoardManager.UpdateTimer.
 */
using ValdaTro;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

[TutorialClass]
public class MissionsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance; duplicates destroy themselves in Awake and skip saving in
    /// OnDestroy.
    /// </summary>
    public static MissionsManager Instance { get; private set; }

    #region Mission Variables
    [Header("Mission Creation")]
    public int secondsToCreateMission = 30; //1800 = 30 min
    public int maxMissions = 3;
    /// <summary>
    /// Index of the current phase, used into missionsInfo.totalMissions and phaseInfo.
    /// </summary>
    int phase;
    List<Mission> currentMissions = new List<Mission>();
    /// <summary>
    /// Start of the current countdown as a DateTime string; an empty string means no stored start,
    /// and TimerMission then counts from now.
    /// </summary>
    string dateMission = string.Empty;
    [SerializeField] UnityEngine.UI.Text timerMissionCreation;

    [SerializeField] TextMeshProUGUI missionTextPanel;
    [SerializeField] Animator missionPanel;

    [Header("Mission Costs")]
    [SerializeField] int gemsCost;
    [SerializeField] int gemsMaxCost;
    [SerializeField] int freeGemsTime;

    /// <summary>
    /// Number of bought missions, which selects the price; zeroed by Reset and reloaded from
    /// DataManager on resume.
    /// </summary>
    int timesMissionBuy = 0;
    MissionsInfo missionsInfo = null;

    /// <summary>
    /// Set by MissionPanelInfo and used once by ShowMission: either open the board or run callback.
    /// </summary>
    bool showMissions = false;
    Action callback;
    #endregion

    #region Propetries
    /// <summary>
    /// The price falls in proportion to elapsed time. With gemsCost 10, secondsToCreateMission 30
    /// and timePassed 15, the result is ceil(10 × 0.5) = 5; once the seconds left are no more than
    /// freeGemsTime, it is 0.
    /// </summary>
    public int gems
    {
        get
        {
            int price = timesMissionBuy <= 0 ? gemsCost : gemsMaxCost;
            int result = secondsToCreateMission - timePassed <= freeGemsTime ? 0 : Mathf.CeilToInt(price * (1 - ((float)timePassed / secondsToCreateMission)));
            return result;
        }
    }

    /// <summary>
    /// Seconds elapsed in the running countdown; ResetTimer sets it to the full interval, which
    /// makes UpdateTimer show the status message instead of a countdown.
    /// </summary>
    public int timePassed
    {
        get;
        private set;
    }
    #endregion

    #region Unity Callbacks
    [Header("Events")]
    public UnityEvent OnMissionClaimed = new UnityEvent();

    [TutorialEvent]
    public UnityEvent OnMissionCreated = new UnityEvent();

    [TutorialEvent]
    public UnityEvent OnMissionCompleted = new UnityEvent();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Ya se ha instanciado el MissionsManager");
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // A second instance destroyed in Awake never loaded anything to save.
        if (Instance == this)
        {
            SaveGlobalInfo();
        }

        if (co_timer != null)
        {
            StopCoroutine(co_timer);
        }
    }

    /// <summary>
    /// Zeroes elapsed time before GetGlobalInfo starts the timer coroutine.
    /// </summary>
    void Start()
    {
        timePassed = 0;

        GetGlobalInfo();
    }

    /// <summary>
    /// On resume the timer restarts, so elapsed time is worked out again from dateMission and
    /// covers the pause; the purchase count is also reloaded.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            if (co_timer != null)
            {
                StopCoroutine(co_timer);
            }

            co_timer = StartCoroutine(TimerMission());

            timesMissionBuy = DataManager.Instance.TimesMissionBuy;
        }
    }
    #endregion

    #region Load and Save
    /// <summary>
    /// Pulls the shared state first, because the restarted timer reads missionsInfo, phase and
    /// dateMission.
    /// </summary>
    void GetGlobalInfo()
    {
        currentMissions = GlobalManager.Instance.currentMissions;
        phase = GlobalManager.Instance.phase;
        missionsInfo = GlobalManager.Instance.missionsInfo;
        dateMission = GlobalManager.Instance.timerMission;
        timesMissionBuy = DataManager.Instance.TimesMissionBuy;

        RestartMission();
    }

    /// <summary>
    /// Writes back only the timestamp, missionsInfo and the purchase count; the mission list and
    /// phase are not written here.
    /// </summary>
    public void SaveGlobalInfo()
    {
        GlobalManager.Instance.timerMission = dateMission;
        GlobalManager.Instance.missionsInfo = missionsInfo;
        DataManager.Instance.TimesMissionBuy = timesMissionBuy;
    }

    /// <summary>
    /// Starts over from GlobalManager's timestamp and phase, with no elapsed time and no purchases
    /// counted.
    /// </summary>
    public void Reset()
    {
        timePassed = 0;
        dateMission = GlobalManager.Instance.timerMission;
        phase = GlobalManager.Instance.phase;
        timesMissionBuy = 0;

        RestartMission();
    }
    #endregion

    #region Mission Creation
    /// <summary>
    /// missionToCreate is the index of the next MissionSO in this phase and is post-incremented, so
    /// the Mission is built with the index just used. With missionToCreate 3, mission 3 loads, the
    /// Mission stores 3 and the counter becomes 4. The panel says "New Missions!" when more than
    /// one mission is still not created.
    /// </summary>
    private Mission CreateMission()
    {
        Mission newMission = null;

        if (missionsInfo == null)
        {
            // Reloads state if missionsInfo was never loaded; this also restarts the TimerMission
            // coroutine.
            GetGlobalInfo();
        }

        MissionSO currentMission = ObjectLoader.LoadMissionInPhase(missionsInfo.missionToCreate++, phase);
        newMission = new Mission(currentMission, missionsInfo.missionToCreate - 1, phase);

        if (newMission != null)
        {
            currentMissions.Add(newMission);

            OnMissionCreated.Invoke();

            MissionPanelInfo(currentMissions.FindAll(x => !x.created).Count > 1 ? "New Missions!" : "New Mission!", true);

            GlobalManager.Instance.CheckMissions();
        }

        return newMission;
    }

    /// <summary>
    /// Falls back to two empty strings when no MissionSO loads for the mission's index and phase.
    /// </summary>
    public string[] GetMissionInfo(Mission m)
    {
        MissionSO ms = ObjectLoader.LoadMissionInPhase(m.currentMission, m.phaseMission);

        if (ms != null)
        {
            return new string[] { ms.title, ms.description };
        }

        return new string[] { string.Empty, string.Empty };
    }

    /// <summary>
    /// Stopping first keeps only one TimerMission running.
    /// </summary>
    public void RestartMission()
    {
        if (co_timer != null)
        {
            StopCoroutine(co_timer);
        }

        co_timer = StartCoroutine(TimerMission());
    }

    /// <summary>
    /// Handle to the running TimerMission; CompletMission starts a new one only when this is null.
    /// </summary>
    Coroutine co_timer;

    IEnumerator TimerMission()
    {
        // Waits a frame so the caller stores this coroutine in co_timer before ResetTimer clears it.
        yield return null;

        // Time does not advance during the tutorial; the coroutine polls once a second until it
        // ends.
        while (TutorialManager.Instance.isActive)
        {
            yield return new WaitForSeconds(1);
        }

        UpdateTimer();

        if (CanCreateMission())
        {
            timePassed = 0;

            DateTime timeNow = DateTime.Now;
            DateTime timeStart;

            // A missing or unparsable timestamp counts as now, so no time has passed.
            if (string.IsNullOrEmpty(dateMission) || !DateTime.TryParse(dateMission, out timeStart))
            {
                timeStart = DateTime.Now;
            }

            int result = DateTime.Compare(timeStart, timeNow);

            // Only a start in the past adds time; a future timestamp leaves timePassed at 0.
            if (result < 0)
            {
                var timeSpan = timeNow.Subtract(timeStart);
                timePassed = (int)timeSpan.TotalSeconds;
            }

            // Catches up on missions earned while away. With an interval of 30 and timePassed 75,
            // one mission is created (45 left), then another (15 left), and the loop stops; each
            // step moves dateMission 30 s later. The timestamp can be parsed here because
            // timePassed only becomes positive after TryParse succeeded.
            while (timePassed > secondsToCreateMission && CreateNextMission())
            {
                timePassed -= secondsToCreateMission;
                dateMission = DateTime.Parse(dateMission).AddSeconds(secondsToCreateMission).ToString();
            }

            if (CanCreateMission())
            {
                // With no stored start, the timestamp is set back by timePassed so a later resume
                // works out the same elapsed time.
                if(dateMission == string.Empty)
                {
                    DateTime timestamp = DateTime.Now;
                    timestamp = timestamp.AddSeconds(-timePassed);

                    dateMission = timestamp.ToString();
                }

                UpdateTimer();

                // Counts up one second per tick and refreshes the display. There is no wait when
                // missionToCreate is 1 or less, or when completedMissions has reached
                // totalMissions[phase] − 1, so in those cases the next mission is created at once.
                while (timePassed < secondsToCreateMission && (missionsInfo.missionToCreate > 1 && missionsInfo.completedMissions < missionsInfo.totalMissions[phase] - 1))
                {
                    yield return new WaitForSeconds(1);

                    timePassed++;
                    UpdateTimer();
                }

                // A successful creation resets and starts a fresh countdown for the following
                // mission; otherwise the timer is only reset.
                if (CreateNextMission())
                {
                    ResetTimer();

                    co_timer = StartCoroutine(TimerMission());
                }
                else
                {
                    ResetTimer();
                }
            }
            else
            {
                ResetTimer();
            }
        }
        else
        {
            ResetTimer();
        }
    }

    /// <summary>
    /// Clears the timestamp so the next countdown starts from now, and sets timePassed to the full
    /// interval so no countdown is shown.
    /// </summary>
    void ResetTimer()
    {
        co_timer = null;
        dateMission = string.Empty;
        timePassed = secondsToCreateMission;

        UpdateTimer();
    }

    /// <summary>
    /// Checks in order: counters loaded, phase not exhausted, board not full, then the rules on
    /// primary missions. For example, with 10 missions in the phase and no primary mission on the
    /// board, missionToCreate 7 returns true.
    /// </summary>
    public bool CanCreateMission()
    {
        if (missionsInfo == null)
        {
            return false;
        }

        // May advance the phase or clamp the counters before they are read below.
        CheckLastPhase();

        if (missionsInfo.missionToCreate > missionsInfo.totalMissions[phase])
        {
            return false;
        }

        if (currentMissions.Count >= maxMissions)
        {
            return false;
        }

        // With no primary mission on the board, any mission before the last may be created, and
        // the last one only once all others are completed. With 10 missions in the phase,
        // missionToCreate 10 needs completedMissions 9.
        if (currentMissions.Find(x => x.type == Mission.Type.Primary) == null)
        {
            if (missionsInfo.missionToCreate < missionsInfo.totalMissions[phase])
            {
                return true;
            }
            else if(missionsInfo.completedMissions == missionsInfo.totalMissions[phase] - 1)
            {
                return true;
            }
        }

        // In every other case, only a Secondary next mission may be added.
        MissionSO currentMission = ObjectLoader.LoadMissionInPhase(missionsInfo.missionToCreate, phase);

        if (currentMission.type == Mission.Type.Secondary)
        {
            return true;
        }

        return false;
    }

    private bool CreateNextMission()
    {
        bool canCreate = false;

        // canCreate takes CanCreateMission's result; on success the open board gets the new card
        // after 0.8 s.
        if (canCreate = CanCreateMission())
        {
            CreateMission();

            if (MissionsBoardManager.Instance != null)
            {
                StartCoroutine(MissionsBoardManager.Instance.CreateUIMissions(.8f));
            }
        }

        return canCreate;
    }
    #endregion

    #region Mission Completion
    /// <summary>
    /// When the board is open and has a spawn point, the coins start from it; otherwise
    /// CoinSpawner's overload without a position is used. The gem and ticket methods below follow
    /// the same pattern.
    /// </summary>
    public void GainGold(float amount) 
    {
        if (MissionsBoardManager.Instance != null && MissionsBoardManager.Instance.coinsSpawnPoint != null)
        {
            CoinSpawner.Gold(amount, MissionsBoardManager.Instance.coinsSpawnPoint.position, true);
        }
        else
        {
            CoinSpawner.Gold(amount, true);
        }
    }
    public void GainGems(float amount) 
    {
        if (MissionsBoardManager.Instance != null && MissionsBoardManager.Instance.coinsSpawnPoint != null)
        {
            CoinSpawner.Gems(amount, MissionsBoardManager.Instance.coinsSpawnPoint.position, false);
        }
        else
        {
            CoinSpawner.Gems(amount);
        }
    }
    public void GainTickets(float amount) 
    { 
        if(MissionsBoardManager.Instance != null && MissionsBoardManager.Instance.coinsSpawnPoint != null)
        {
            CoinSpawner.Tickets(amount, MissionsBoardManager.Instance.coinsSpawnPoint.position, false);
        }
        else
        {
            CoinSpawner.Tickets(amount);
        }
    }

    /// <summary>
    /// Pays nothing when m is null or its requirements fail against the warehouse; CompletMission
    /// itself still pays only when m.completed is set.
    /// </summary>
    public bool ClaimMissionReward(Mission m)
    {
        if (m == null || !m.CanBeCompleted(GameManager.Instance.warehouse))
        {
            return false;
        }

        AudioManager.Instance.Play("Upgrade");

        CompletMission(m);

        return true;
    }

    /// <summary>
    /// Ignores missions not marked completed; the board calls this for completed missions it finds
    /// while building cards.
    /// </summary>
    public void MissionCompleted(Mission m)
    {
        if (!m.completed)
        {
            return;
        }

        MissionPanelInfo("Mission Completed!");

        CompletMission(m);

        AnalyticsHelper.MissionCompleted(m.title, m.read);
    }

    /// <summary>
    /// Phase 17 advances once 8 missions are completed or the list is empty. Below phase 22, a
    /// completed count past the last mission is clamped so only the last mission remains: with 10
    /// missions and 12 completed, completedMissions becomes 9 and missionToCreate 10.
    /// </summary>
    void CheckLastPhase()
    {
        if(phase == 17 && (missionsInfo.completedMissions == 8 || currentMissions.Count == 0))
        {
            NextPhase();
        }
        else if(missionsInfo.completedMissions > missionsInfo.totalMissions[phase] - 1 && phase < 22)
        {
            missionsInfo.completedMissions = missionsInfo.totalMissions[phase] - 1;
            missionsInfo.missionToCreate = missionsInfo.totalMissions[phase];
        }
    }

    /// <summary>
    /// Phases 0 to 21 move to the next phase, which also becomes the selected material, reset the
    /// counters to 1 and 0, and queue unlocks. Any other phase shows the closing message without
    /// advancing. Both branches clear the mission list and save all data.
    /// </summary>
    void NextPhase()
    {
        if (phase >= 0 && phase < 22)
        {

            GameManager.Instance.SellPotentialWeapons();

            phase = GlobalManager.Instance.materialSelected = ++GlobalManager.Instance.phase;

            missionsInfo.missionToCreate = 1;
            missionsInfo.completedMissions = 0;
            GameManager.Instance.warehouse.CreateTexts();

            Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Mission, "Phase Completed!", missionsInfo.phaseInfo[phase]);
            Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Material, GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial().materialName + " Unlocked!", string.Empty, ObjectLoader.LoadMaterialObject(GlobalManager.Instance.materialsInfo.materials.Find(x => x.phase == phase).prefabName).GetComponent<Image>().sprite);

            // Indexed by evolution level: at level 2 the entry is 8, so the stone is granted on
            // reaching phase 8, but only while the level is below 5.
            int[] phasesToGive = new int[] { 4, 4, 8, 12, 18, 25 }; //This phases gives the player a new time vortex upgrade.

            if (phasesToGive[GlobalManager.Instance.evolution.lvl] == GlobalManager.Instance.phase && GlobalManager.Instance.evolution.lvl < 5)
            {
                Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Time_Vortex_Inactive, "Time Vortex Stone!", "Hey! You just found a misterious looking stone.\nIt may be usefull.");
            }

            if (phase == 4 && GlobalManager.Instance.evolution.lvl == 1)
            {
                GameManager.Instance.alerter.ActivateAlert(Alerter.Position.Middle, "Winter Festa has arrived with new skins and a brand new material to discover!\nEarn tokens <sprite=0> during the event and trade them for skins.", "New features available!", 660f);
                GlobalManager.Instance.tokensContainer.SetActive(GlobalManager.Instance.materialsInfo.InEvent() && (phase > 3 || GlobalManager.Instance.evolution.lvl > 1));
            }

            GameManager.Instance.UnlockNextPotion();
            
            // Reaching phase 1 unlocks two potions instead of one.
            if(GlobalManager.Instance.phase == 1)
            {
                GameManager.Instance.UnlockNextPotion();
            }

            BlackSmith blacksmith = GlobalManager.Instance.blacksmith;
            blacksmith.StopExtasis();

            AnalyticsHelper.PhaseCompleted(phase, GlobalManager.Instance.evolution.lvl, GlobalManager.Instance.materialsInfo.passiveSell.lvl, blacksmith.passives[0].lvl,
                                           blacksmith.passives[1].lvl, blacksmith.passives[2].lvl, blacksmith.passives[3].lvl, blacksmith.passives[4].lvl, blacksmith.passives[5].lvl,
                                           GlobalManager.Instance.gems);
            AnalyticsHelper.SoundAndMusicAfterPhase(phase + 1, AudioManager.Instance.soundVolume, AudioManager.Instance.musicVolume);

            foreach (Passive passive in GlobalManager.Instance.blacksmith.passives)
            {
                // && binds tighter than ||, so "WorkTime" is unlocked at any phase while
                // GoldPerSecondPassive needs phase 1 or more.
                if (phase >= 1 && passive.name == "GoldPerSecondPassive" || passive.name == "WorkTime")
                {
                    passive.unlocked = true;
                }
                else if (phase >= 2 && passive.name == "WarehouseCapacityPassive")
                {
                    passive.unlocked = true;
                }
            }

            GlobalManager.Instance.CheckHammerPassives();
            GlobalManager.Instance.CheckMaterials();
            GlobalManager.Instance.CheckPotions();
            GlobalManager.Instance.CheckGallery();
            
            GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.HISTORY);
            // Fame grows with phase: reaching phase 3 adds 200.
            GameCenterManager.Instance.AddFameScore((phase + 1) * 50);

            currentMissions.Clear();
            DataManager.SaveAllUserData();
        }
        else
        {
            BlackSmith blacksmith = GlobalManager.Instance.blacksmith;
            blacksmith.StopExtasis();

            Unlocker.Instance.AddUnlock(Unlocker.UnlockType.Mission, "To be continued", "So much blood shed ... is this war over the legendary material going to end soon? ... seems unlikely." +
                "Will winning the war be good for something?...\nTo be continued...\n" +
                "\n\tVelbetix Studios", null, true, 500f);
            GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.HISTORY);
            currentMissions.Clear();
            DataManager.SaveAllUserData();

            AnalyticsHelper.PhaseCompleted(phase, GlobalManager.Instance.evolution.lvl, GlobalManager.Instance.materialsInfo.passiveSell.lvl, blacksmith.passives[0].lvl,
                                            blacksmith.passives[1].lvl, blacksmith.passives[2].lvl, blacksmith.passives[3].lvl, blacksmith.passives[4].lvl, blacksmith.passives[5].lvl,
                                            GlobalManager.Instance.gems);
        }
    }

    /// <summary>
    /// Pays all three reward kinds and counts the completion. A boss mission ends the phase; any
    /// other mission is removed from the list by matching requirements, and the data is saved.
    /// </summary>
    void CompletMission(Mission m)
    {
        if (!m.completed)
        {
            return;
        }

        GainGold(m.Gold());
        GainGems(m.Gems());
        GainTickets(m.Tickets());
        OnMissionCompleted.Invoke();

        missionsInfo.completedMissions++;

        if (m.subType == Mission.SubType.Boss)
        {
            NextPhase();
        }
        else
        {
            // A day mission completes through the game's copy of it, which shares its requirements.
            currentMissions.RemoveAll(x => x.requirements == m.requirements);

            DataManager.SaveAllUserData();
        }

        // A completion can free a slot, so the countdown restarts if none is running.
        if(co_timer == null)
        {
            co_timer = StartCoroutine(TimerMission());
        }
    }
    #endregion

    #region Auxiliar Functions
    /// <summary>
    /// Does nothing while the board is closed. The status line is chosen in priority order: boss
    /// mission, primary mission, last mission waiting on the others, full board; a running
    /// countdown replaces it.
    /// </summary>
    public void UpdateTimer()
    {
        if (MissionsBoardManager.Instance == null)
        {
            return;
        }

        string text;
        
        text =
            currentMissions.Find(x => x.subType == Mission.SubType.Boss) != null ?
                "Complete the last mission to end the phase."
            : currentMissions.Find(x => x.type == Mission.Type.Primary) != null ?
                "Complete the main mission to continue."
            : missionsInfo.completedMissions < missionsInfo.missionToCreate && missionsInfo.missionToCreate == missionsInfo.totalMissions[phase] ?
                "Complete all the missions to continue."
            : GlobalManager.Instance.currentMissions.Count == maxMissions ?
                "The mission board is full"
            :
                string.Empty;

        // Only as many fields as needed are shown and zero-padded. Five minutes and seven seconds
        // left give "Next Mission: 5:07", and nine seconds give "Next Mission: 9".
        if (timePassed < secondsToCreateMission)
        {
            int seconds = secondsToCreateMission - timePassed;
            int hours = seconds / (60 * 60);
            int minutes = (seconds - (hours * (60 * 60))) / Constants.SecondsInMinute;
            int secs = seconds - minutes * Constants.SecondsInMinute - hours * 60 * 60;

            text = "Next Mission: ";
            text += hours > 0 ? hours.ToString(hours > 9 ? "00" : "0") + ":" : string.Empty;
            text += hours > 0 || minutes > 0 ? minutes.ToString(minutes > 9 || hours > 0 ? "00" : "0") + ":" : string.Empty;
            text += hours > 0 || minutes > 0 || secs > 0 ? secs.ToString(secs > 9 || minutes > 0 || hours > 0 ? "00" : "0") : string.Empty;
        }

        MissionsBoardManager.Instance.UpdateTimer(text, CanCreateMission(), gems);
    }
    #endregion

    /// <summary>
    /// On success the countdown restarts from zero with a fresh timestamp, so a bought mission does
    /// not shorten the wait for the next one.
    /// </summary>
    public void ForceNewMission()
    {
        if (!CreateNextMission())
            return;

        dateMission = string.Empty;
        timePassed = 0;

        if (co_timer != null)
        {
            StopCoroutine(co_timer);
        }

        co_timer = StartCoroutine(TimerMission());
    }

    /// <summary>
    /// Charges the current price, which can be 0, and counts the purchase so later ones use
    /// gemsMaxCost.
    /// </summary>
    public void BuyNewMission()
    {
        if (GlobalManager.Instance.gems >= gems)
        {
            GlobalManager.Instance.RemoveGems(gems);
            timesMissionBuy++;
            ForceNewMission();
        }
    }

    /// <summary>
    /// Shows nothing while the board is open. Otherwise it shows the panel, and showMission decides
    /// whether ShowMission opens the board.
    /// </summary>
    public void MissionPanelInfo(string text, bool showMission = false)
    {
        if(MissionsBoardManager.Instance != null)
        {
            return;
        }

        missionTextPanel.text = text;
        missionPanel.SetTrigger("Enter");
        showMissions = showMission;
        callback = null;
    }

    /// <summary>
    /// Unlike the other overload, this one shows the panel even when the board is open, and it
    /// stores an action for ShowMission to run.
    /// </summary>
    public void MissionPanelInfo(string text, Action callback)
    {
        missionTextPanel.text = text;
        missionPanel.SetTrigger("Enter");

        this.callback = callback;
        showMissions = false;
    }

    /// <summary>
    /// Opening the board takes priority over the callback; both are cleared so each runs at most
    /// once.
    /// </summary>
    public void ShowMission()
    {
        if (showMissions)
        {
            ObjectLoader.Instance.LoadSceneObject("MissionBoardPanel");
        }
        else if (callback != null)
        {
            callback();
        }

        callback = null;
        showMissions = false;
    }

    public void CloseMission()
    {
    }
}
