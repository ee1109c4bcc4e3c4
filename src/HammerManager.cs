/*
 * Builds the blacksmith upgrade screen and handles buying passive levels. On Start it takes the
 * blacksmith data from GlobalManager, which must already exist. A coroutine then adds one crown
 * per evolution level above 1, an evolution card when the player qualifies, and one card per
 * unlocked passive, pausing between cards once a new one appears. Buy pays with displayed gold
 * through GlobalManager and raises the passive's level, and UpdateUI tells every card to refresh
 * its buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValdaTro;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[TutorialClass]
public class HammerManager : MonoBehaviour
{
    public static HammerManager Instance { get; private set; }

    BlackSmith blacksmith;

    [SerializeField]
    private GameObject hammerPassivePrefab;

    [SerializeField]
    private GameObject evolvePassivePrefab;

    [SerializeField]
    private Transform containerHammer;

    [SerializeField]
    private Transform crownContainer;

    bool changesWhereMade = false;

    //Mira que no haya un Gameobject de este script en la escena y si es asi lo destruye
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Ya se ha instanciado el ShopManager");
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Also runs for a duplicate destroyed in Awake.
    /// </summary>
    private void OnDestroy()
    {
        SaveGlobalInfo();
    }

    private void Start()
    {
        GetGlobalInfo();
        StartCoroutine(CreateUI());
    }

    #region GlobalInfoMethods

    private void GetGlobalInfo()
    {
        blacksmith = GlobalManager.Instance.blacksmith;
    }

    public void SaveGlobalInfo()
    {

    }

    #endregion

    #region UI
    IEnumerator CreateUI()
    {
        // The loop starts at 1, so level 3 shows two crowns and level 1 shows none.
        for (int i = 1; i < GlobalManager.Instance.evolution.lvl; ++i)
        {
            Instantiate(ObjectLoader.LoadOtherObject("Corona"), crownContainer);
        }

        float offSet = 0;
        bool newPassive = false;
        // The evolution card needs phase 4 or a past evolution, a level below 5 and an unlocked
        // evolution. It pauses 0.15 seconds only when not yet created, going by the flag read
        // before SetPassive.
        if (GlobalManager.Instance.phase >= 4 || GlobalManager.Instance.evolution.lvl > 1)
        {
            if(GlobalManager.Instance.evolution.lvl < 5)
            {
                if(GlobalManager.Instance.evolution.unlocked)
                {
                    EvolveController passiveController = Instantiate(evolvePassivePrefab, containerHammer).GetComponent<EvolveController>();
                    bool created = GlobalManager.Instance.evolution.created;
                    passiveController.SetPassive(GlobalManager.Instance.evolution);
                    if (!created)
                    {
                        yield return new WaitForSeconds(0.15f);
                    }
                }
            }
        }
        foreach (var passive in blacksmith.passives)
        {
            if (passive.unlocked)
            {
                // Levels above 360 are clamped, and the blacksmith is updated before the card is
                // built.
                if (passive.lvl > 360)
                {
                    passive.lvl = 360;
                    blacksmith.UpdatePassives();
                }
                PassiveController passiveController = Instantiate(hammerPassivePrefab, containerHammer).GetComponent<PassiveController>();
                if (!passive.created)
                {
                    newPassive = true;
                }
                passiveController.SetPassive(passive);
                // Each passive card adds its height plus 20 units of spacing; the evolution card
                // is not counted.
                offSet += (passiveController.GetComponent<RectTransform>().sizeDelta.y + 20);
                // Once one unopened passive is found, every later card also pauses, because newPassive
                // stays true.
                if (newPassive)
                {
                    yield return new WaitForSeconds(0.15f);
                }
            }
        }
        // Subtracting 1000 turns the total into a shift: three cards 300 tall give 960 - 1000 =
        // -40, which moves the container 40 units down.
        offSet -= 1000;
        if (newPassive || GlobalManager.Instance.HammerAlert())
        {
            RectTransform rectTransform = containerHammer.GetComponent<RectTransform>();
            Vector3 position = rectTransform.localPosition;
            position.y += offSet;
            rectTransform.localPosition = position;
            GlobalManager.Instance.CheckHammerPassives();
        }
    }

    public void UpdateUI()
    {
        for (int i = 0; i < containerHammer.childCount; ++i)
        {
            // Children without a ButtonUI method are skipped instead of raising an error.
            containerHammer.GetChild(i).SendMessage("ButtonUI", SendMessageOptions.DontRequireReceiver);
        }
    }

    public bool Buy(Passive passive)
    {
        // The cost is taken at the current level, before it rises, and checked against displayed
        // gold; the tutorial event fires before the gold is taken. A cost of zero or less is
        // refused by RemoveGold, but the level still rises.
        if (passive.GetPassiveCost(passive.lvl) <= GlobalManager.Instance.gold)
        {
            AudioManager.Instance.Play("Upgrade", false, false);
            OnHammerImproved.Invoke();
            GlobalManager.Instance.RemoveGold(passive.GetPassiveCost(passive.lvl));
            passive.lvl += 1;
            blacksmith.UpdatePassives();
            DataManager.Instance.AddHammerLvl();
            if (!changesWhereMade)
            {
                changesWhereMade = true;
            }
            return true;
        }
        return false;
    }
    #endregion

    #region Tutorial Events

    [TutorialEvent]
    UnityEvent OnHammerImproved = new UnityEvent();

    #endregion
}
