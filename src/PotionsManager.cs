/*
 * Builds the potion list UI from the shared potion data held by GlobalManager and applies potions
 * when the player uses them. Start copies the potions reference in, CreateUI spawns one entry per
 * unlocked potion, and OnDestroy writes the reference back. The class and its use event are tagged
 * so TutorialManager can find OnPotionsUse by reflection and finish a tutorial phase when a potion
 * is used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using ValdaTro;

[TutorialClass]
public class PotionsManager : MonoBehaviour {

    // SINGLETON
    public static PotionsManager Instance { get; private set; }

    private Potions potions;
    [SerializeField]
    private GameObject potionPrefab;
    [SerializeField]
    private RectTransform containerPotions;

    bool changesWhereMade;

    [TutorialEvent]
    private UnityEvent OnPotionsUse = new UnityEvent();

    void Awake() {
        //Singleton       
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
            Debug.LogError("Ya existe una instancia del PotionsManager");
        }
    }

    void OnDestroy() {
        SaveGlobalInfo();
    }

    void Start() {
        GetGlobalInfo();
        StartCoroutine(CreateUI());
    }

    IEnumerator CreateUI() {
        // While the tutorial runs up to phase 17, only the entry named "Tutorial Potion" is shown,
        // taken straight from GlobalManager's list.
        if (TutorialManager.Instance.isActive && TutorialManager.Instance.tutorialPhase <= 17) {
            PotionController potCont = Instantiate(potionPrefab, containerPotions, false).GetComponent<PotionController>();
            potCont.SetPotion(GlobalManager.Instance.potions.list.Find(x => x.potionName == "Tutorial Potion"));
        } else {
            float offSet = 0;
            bool newPotion = false;
            foreach(Potion p in potions.list) {
                if (p.potionName != "Tutorial Potion" && p.isUnlocked) {
                    PotionController potCont = Instantiate(potionPrefab, containerPotions, false).GetComponent<PotionController>();
                    // Once one potion not yet created is found, newPotion stays true, so that
                    // entry and every later one wait 0.15 seconds before the next is spawned.
                    if (!p.created) {
                        newPotion = true;
                    }
                    potCont.SetPotion(p);
                    // Each shown entry adds its height plus 20; with three 100-high entries the
                    // offset is 360, and after subtracting 1000 the container shifts by -640,
                    // applied only when a new potion appeared or GlobalManager reports a potion
                    // alert.
                    offSet += potCont.GetComponent<RectTransform>().sizeDelta.y + 20;
                    if (newPotion) {
                        yield return new WaitForSeconds(0.15f);
                    }
                }
            }
            offSet -= 1000;
            if (newPotion || GlobalManager.Instance.PotionsAlert()) {
                RectTransform rt = containerPotions.GetComponent<RectTransform>();
                Vector3 pos = rt.localPosition;
                pos.y += offSet;
                rt.localPosition = pos;
                GlobalManager.Instance.CheckPotions();
            }
        }
    }

    public void UpdateUI() {
        for (int i = 0; i < containerPotions.childCount; i++) {
            containerPotions.GetChild(i).SendMessage("ButtonUI");
        }
    }

    public void UsePotion(Potion p) {
        // A locked or already active potion is ignored, so the event, UI refresh, sound and
        // analytics fire only for an actual use.
        if (p.isUnlocked && !p.isActive) {
            p.Use();
            OnPotionsUse.Invoke(); //Llama al evento que esté escuchando
            GameManager.Instance.SetPotionsGameUI();

            AudioManager.Instance.Play(AudioManager.potion, false, false);
            AnalyticsHelper.PotionUsed(p.potionName);

            if (!changesWhereMade) {
                changesWhereMade = true;
            }
        }
    }

    void GetGlobalInfo() {
        potions = GlobalManager.Instance.potions;
    }

    public void SaveGlobalInfo() {
        GlobalManager.Instance.potions = potions;
    }
}
