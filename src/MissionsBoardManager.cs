/*
 * Runs the mission board screen. On Start it takes GlobalManager's mission list, and a coroutine
 * builds one card for each mission not yet on the board; completed missions get no card and go to
 * MissionsManager to pay out. MissionsManager reaches back through the singleton Instance to set
 * the timer text and the buy button, and to add cards after it creates missions. ShowMissionInfo
 * fills an info panel, marks the mission read and shows a reward only when exactly one reward kind
 * is positive. Escape loads the "GamePanel" scene object.
 */
using ValdaTro;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

[TutorialClass]
public class MissionsBoardManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance in Awake, while later copies destroy their own GameObject;
    /// MissionsManager tests it for null to tell whether the board is open.
    /// </summary>
    public static MissionsBoardManager Instance { get; private set; }

    [Header("Mission Info")]
    [SerializeField] TextMeshProUGUI missionTitle;
    [SerializeField] TextMeshProUGUI missionDescription;
    [SerializeField] TextMeshProUGUI missionReward;
    [SerializeField] Image goldImage;
    [SerializeField] Image gemsImage;
    [SerializeField] Image ticketImage;
    [SerializeField] GameObject panelInfo;
    GameObject contentMission;
    /// <summary>
    /// The mission the info panel is showing; set by ShowMissionInfo and cleared by
    /// HideMissionInfo.
    /// </summary>
    Mission missionShowed;

    [Header("Mission Creation UI")]
    public Transform container;
    public GameObject missionPrefab;
    [SerializeField] TextMeshProUGUI timerText;
    [SerializeField] TextMeshProUGUI gemsNewMission;
    [SerializeField] GameObject getNewMissionButton;

    [SerializeField]
    private Transform _coinsSpawnPoint;
    public Transform coinsSpawnPoint
    {
        get { return _coinsSpawnPoint; }
        private set { _coinsSpawnPoint = value; }
    }

    /// <summary>
    /// Replaced in GetGlobalInfo by GlobalManager's mission list; CreateUIMissions walks it to
    /// decide which cards to build.
    /// </summary>
    List<Mission> currentMissions = new List<Mission>();
    /// <summary>
    /// One controller per card on the board, matched to missions by title; its count caps the buy
    /// button at three cards.
    /// </summary>
    List<MissionController> currentMissionsControllers = new List<MissionController>();

    Coroutine co_CreateMissions;

    bool changesWhereMade = false;

    [TutorialEvent]
    public UnityEvent OnMissionSelect = new UnityEvent();

    [TutorialEvent]
    public UnityEvent OnMissionShow = new UnityEvent();

    [TutorialEvent]
    public UnityEvent OnMissionDeselect = new UnityEvent();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Ya se ha instanciado el MissionsBoardManager");
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        SaveGlobalInfo();
    }

    void Start()
    {
        // GetGlobalInfo starts the card build; UpdateTimer then asks MissionsManager for the timer
        // state, which comes back through UpdateTimer(string, bool, int).
        GetGlobalInfo();

        GameManager.Instance.warehouse.CreateTexts();
        UpdateTimer();
        MissionsManager.Instance.CloseMission();
    }

    void Update()
    {
        //Back key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ObjectLoader.Instance.LoadSceneObject("GamePanel");
        }
    }

    #region Creation UI
    /// <summary>
    /// Stops any earlier card build before starting a new one, so two coroutines never add cards
    /// from the same list at once.
    /// </summary>
    void GetGlobalInfo()
    {
        currentMissions = GlobalManager.Instance.currentMissions;

        if (co_CreateMissions != null)
        {
            StopCoroutine(co_CreateMissions);
        }

        co_CreateMissions = StartCoroutine(CreateUIMissions());
    }

    public void SaveGlobalInfo()
    {
    }

    /// <summary>
    /// MissionsManager passes a 0.8 s delay after creating a mission so the new card appears a
    /// moment later; missions that already have a card are skipped, so repeated calls only add
    /// missing cards.
    /// </summary>
    public IEnumerator CreateUIMissions(float startDelay = 0f)
    {
        if (startDelay > 0)
        {
            yield return new WaitForSeconds(startDelay);
        }

        bool hasNewMissions = false;

        foreach (Mission m in currentMissions)
        {
            // Title is the only key, so two missions with the same title would produce a single
            // card.
            if (currentMissionsControllers.Find(x => x.mission.title == m.title) == null)
            {
                // Once any new mission appears, the flag stays true and every later card is delayed
                // 0.15 s, so the cards appear one by one.
                if (!m.created)
                    hasNewMissions = true;

                if (m.completed)
                {
                    MissionsManager.Instance.MissionCompleted(m);
                }
                else
                {
                    CreateUIMission(m);
                }

                if (hasNewMissions)
                    yield return new WaitForSeconds(0.15f);
            }
        }

        // GlobalManager.CheckMissions runs when a new mission was shown or when MissionsAlert
        // reports that an alert is due.
        if (hasNewMissions || GlobalManager.Instance.MissionsAlert())
        {
            GlobalManager.Instance.CheckMissions();
        }
    }

    void CreateUIMission(Mission m)
    {
        if (m == null)
        {
            return;
        }

        // worldPositionStays is false, so the card takes the container's layout; primary missions
        // are then moved to the top of the list.
        MissionController mis = Instantiate(missionPrefab, container, false).GetComponent<MissionController>();

        mis.SetMission(m);
        currentMissionsControllers.Add(mis);

        if (m.type == Mission.Type.Primary)
        {
            mis.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Every child of container must have a component with an UpdateUI method, because SendMessage
    /// by default requires a receiver.
    /// </summary>
    public void UpdateUI()
    {
        for (int i = 0; i < container.childCount; i++)
        {
            container.GetChild(i).SendMessage("UpdateUI");
        }
    }

    public void UpdateTimer()
    {
        MissionsManager.Instance.UpdateTimer();
    }

    /// <summary>
    /// Called back by MissionsManager.UpdateTimer. The button is shown only when a mission can be
    /// created and fewer than three cards exist, and it is clickable only if the player can pay;
    /// for example, a price of 5 with 3 gems shows the button disabled.
    /// </summary>
    public void UpdateTimer(string text, bool showButton, int gems)
    {
        timerText.text = text;
        gemsNewMission.text = "New Mission: " + gems;
        getNewMissionButton.SetActive(showButton && currentMissionsControllers.Count < 3);


        if (getNewMissionButton.activeSelf)
        {
            getNewMissionButton.GetComponent<Button>().interactable = GlobalManager.Instance.gems >= gems;
        }
    }

    /// <summary>
    /// The controller leaves the list before its object is destroyed, so the card count used for
    /// the buy button drops at once.
    /// </summary>
    public void RemoveMissionUI(MissionController mc)
    {
        currentMissionsControllers.Remove(mc);
        Destroy(mc.gameObject);
    }

    public void ForceNewMission()
    {
        MissionsManager.Instance.BuyNewMission();
    }
    #endregion

    public void ChangesWhereMade()
    {
        if (!changesWhereMade)
        {
            changesWhereMade = true;
        }
    }

    public void ShowMissionInfo(Mission mission)
    {
        missionShowed = mission;

        OnMissionShow.Invoke();

        UpdateUIInfo();
        panelInfo.SetActive(true);
    }

    public void HideMissionInfo()
    {
        missionShowed = null;
        panelInfo.SetActive(false);
        Destroy(contentMission);
        OnMissionDeselect.Invoke();
    }

    void UpdateUIInfo()
    {
        missionTitle.text = missionShowed.title;
        missionDescription.text = missionShowed.description;

        // The first viewing marks the mission read and refreshes every card so their unread state
        // updates.
        if (!missionShowed.read)
        {
            missionShowed.Read();
            UpdateUI();
        }

        // Each icon appears only when its reward is the sole positive one. Gold 100 with no gems
        // or tickets shows the gold icon and "Reward: " text; gold 100 with gems 5 shows no icon,
        // so rewardValue is 0 and the text is empty.
        goldImage.gameObject.SetActive(missionShowed.Gold() > 0 && missionShowed.Gems() <= 0 && missionShowed.Tickets() <= 0);
        gemsImage.gameObject.SetActive(missionShowed.Gems() > 0 && missionShowed.Gold() <= 0 && missionShowed.Tickets() <= 0);
        ticketImage.gameObject.SetActive(missionShowed.Tickets() > 0 && missionShowed.Gems() <= 0 && missionShowed.Gold() <= 0);

        float rewardValue = goldImage.gameObject.activeSelf ? missionShowed.Gold() : gemsImage.gameObject.activeSelf ? missionShowed.Gems() : ticketImage.gameObject.activeSelf ? missionShowed.Tickets() : 0;

        missionReward.text = rewardValue > 0 ?
            "Reward: " + NumberFormat.AdjustNumber(rewardValue)
            : string.Empty;
    }

    /// <summary>
    /// Moves the existing spawn point rather than swapping the reference, so MissionsManager's coin
    /// effects start from trans's position.
    /// </summary>
    public void SetCoinsSpawnPoint(Transform trans)
    {
        coinsSpawnPoint.position = trans.position;
    }
}
