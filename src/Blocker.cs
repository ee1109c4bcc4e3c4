/*
 * Keeps a global count of active blocks and shows a matching overlay for each kind: a lower panel,
 * a full panel that clears itself after a delay, and a mission panel with an optional countdown.
 * Each static block call raises numBlocks through AddBlocks, and each remove call lowers it
 * through ReduceBlocks, so calls must be paired. A single instance, kept in Awake, serves every
 * static call.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class Blocker : MonoBehaviour
{
    [SerializeField] GameObject blockFullPanel = null;
    [SerializeField] GameObject blockDownPanel = null;

    [Header("Mission Block")]
    [SerializeField] GameObject missionBlockPanel = null;
    [SerializeField] TextMeshProUGUI textMission = null;
    [SerializeField] TextMeshProUGUI timeMission = null;

    Action<Mission> method;
    Mission mission;

    /// <summary>
    /// Set by the most recent AddBlocks rather than combined across blocks. A stopping block
    /// followed by a non-stopping one leaves it false while both are active. It clears only when
    /// the count returns to zero.
    /// </summary>
    public static bool stopSmashAndExtasis { get; private set; }
    static uint numBlocks = 0;
    public static uint NumBlocks { get { return numBlocks; } }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);
    }

    private void Start()
    {
        if (blockDownPanel == null)
            blockDownPanel = gameObject;
    }

    public static void BlockDown(bool shouldDwarfStop = true)
    {
        AddBlocks(shouldDwarfStop);
        Instance.blockDown();
    }

    public static void Block(string text, bool shouldDwarfStop = true)
    {
        AddBlocks(shouldDwarfStop);
        Instance.block(text);
    }

    public static void Block(float duration, bool shouldDwarfStop = true)
    {
        AddBlocks(shouldDwarfStop);
        Instance.block(duration);
    }

    /// <summary>
    /// Only raises the count and sets the stop flag. No panel is shown.
    /// </summary>
    public static void BlockSmash()
    {
        AddBlocks(true);
    }

    public static void RemoveBlockDown()
    {
        ReduceBlocks();
        Instance.removeBlockDown();
    }

    public static void RemoveBlock()
    {
        ReduceBlocks();
        Instance.removeBlock();
    }

    public static void RemoveMissionBlock()
    {
        ReduceBlocks();
        Instance.removeMissionBlock();
    }

    public static void RemoveBlockSmash()
    {
        ReduceBlocks();
    }

    void blockDown()
    {
        blockDownPanel.SetActive(true);
    }

    void block(string text)
    {
        textMission.text = text;
        missionBlockPanel.SetActive(true);
        timeMission.text = string.Empty;
    }

    void block(float duration)
    {
        blockFullPanel.SetActive(true);
        // After duration seconds, ñapa calls the static RemoveBlock, which both lowers the count
        // and hides the full panel.
        Invoke("ñapa", duration);
    }

    void ñapa()
    {
        RemoveBlock();
    }

    void removeBlockDown()
    {
        blockDownPanel.SetActive(false);
    }

    void removeBlock()
    {
        blockFullPanel.SetActive(false);
    }

    void removeMissionBlock()
    {
        missionBlockPanel.SetActive(false);
    }

    static Blocker Instance = null;

    public static void BlockForMission(string text, float duration, Action<Mission> method, Mission m)
    {
        AddBlocks(true);
        Instance.blockForMission(text,duration, method, m);
    }
    void blockForMission(string text, float duration, Action<Mission> method, Mission m)
    {
        this.method = method;
        this.mission = m;
        textMission.text = text;
        missionBlockPanel.SetActive(true);
        StartCoroutine(Countdown(duration));
    }

    /// <summary>
    /// Ticks once per real second, so it keeps running while Time.timeScale is zero. A duration of
    /// 3 shows 3, 2, 1, 0, while 2.5 shows 2.5, 1.5, 0.5, -0.5. Afterwards the stored callback
    /// receives the stored mission, the panel hides and the count drops.
    /// </summary>
    IEnumerator Countdown(float duration)
    {
        float time = duration;
        timeMission.text = time.ToString();
        while (time > 0)
        {
            AudioManager.Instance.Play("TimeMission");
            yield return new WaitForSecondsRealtime(1);
            time -= 1;
            timeMission.text = time.ToString();
            timeMission.GetComponent<Animator>().SetTrigger("Flow");
        }
        method(mission);
        missionBlockPanel.SetActive(false);
        ReduceBlocks();
        AudioManager.Instance.Play("StartMission");
    }

    static void AddBlocks(bool shouldStop = true)
    {
        numBlocks++;
        stopSmashAndExtasis = shouldStop;
    }

    static void ReduceBlocks()
    {
        // numBlocks is unsigned, so this guard stops an unpaired remove from wrapping the count
        // around to its maximum.
        if (numBlocks <= 0)
            return;

        if (--numBlocks == 0)
        {
            stopSmashAndExtasis = false;

        }
    }
}
