/*
 * Drives a step-by-step tutorial from a serialized list of phases, each setting which menu buttons
 * work, what text shows and what rewards or scene changes happen. Progress starts from the phase
 * stored in DataManager; a phase ends either when the player pages past its last text or, for
 * phases that use events, when a UnityEvent on a tagged component fires. SearchClassesEvents must
 * run before phases load so CheckReferenceEvents can find the class and field named by each phase
 * and attach the CompletePhase listener. Other scripts read isActive and tutorialPhase to change
 * their own behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaTro {
    public class TutorialManager : MonoBehaviour {

        // SINGLETON
        public static TutorialManager Instance { get; private set; }
        
        /// <summary>
        /// Index of the phase on screen; checkPoint is the last index marked as a resume point, and
        /// both start from DataManager's stored phase.
        /// </summary>
        public int tutorialPhase {
            get; private set;
        }

        public int checkPoint {
            get; private set;
        }

        public bool isActive {
            get; private set;
        }

        public bool isFinished {
            get; private set;
        }

        [Space]
        [Header("UI")]
        [SerializeField]
        private Transform blockPanel;
        [SerializeField]
        private GameObject tutorialPanel;
        [SerializeField]
        private Button nextButton;
        [SerializeField]
        private RectTransform textPanel;
        [SerializeField]
        private Vector2 panelUp;
        [SerializeField]
        private Vector2 panelMiddle;
        [SerializeField]
        private Vector2 panelDown;

        [Header ("Menu Buttons")]
        [SerializeField]
        private Button hammerButton;
        [SerializeField]
        private Button materialsButton;
        [SerializeField]
        private Button potionsButton;
        [SerializeField]
        private Button missionButton;
        [SerializeField]
        private Button galleryButton;
        [SerializeField]
        private Button shopButton;
        [SerializeField]
        private Button warehouseButton;

        [SerializeField]
        private Tutorial tutorial;              //Son las fases del tutorial

        /// <summary>
        /// The event currently holding unityAction, kept so the next LoadPhase can detach it.
        /// </summary>
        UnityEvent lastEvent;
        UnityAction unityAction = () => { };

        /// <summary>
        /// One entry per tagged type listing its tagged fields, searched by type name and field
        /// name.
        /// </summary>
        List<ClassEvents> classesEvents = new List<ClassEvents>();
        /// <summary>
        /// Public and non-public instance fields, so private tagged events such as PotionsManager's
        /// are found.
        /// </summary>
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;

        UnityEngine.Object reference;      // Puntero por si el evento a engancharse es no reinstanciable, actualiza usando "CheckReferenceEvents"    
        // Funciona (con algunas limitaciones) para objetos no reinstanciables

        class ClassEvents {
            public Type classType;
            public List<FieldInfo> eventsList = new List<FieldInfo>();
        }

        void Awake() {
            // Set in Awake so isActive reads true from scene start until Start loads progress and
            // possibly ends the tutorial.
            isActive = true;
            if (Instance == null) {
                Instance = this;
            } else {
                Destroy(gameObject);
                Debug.LogError("Ya se ha creado una instancia del TutorialManager");
            }
        }

        void Start() {
            LoadGlobalData();   //Carga la informacion del tutorial

            // Example with 30 phases: a saved checkpoint of 28 or less resumes, while 29 or more
            // ends the tutorial immediately.
            if (checkPoint < tutorial.phases.Length - 1) {
                SearchClassesEvents();
                StartTutorial();
                
            } else {
                EndTutorial();
            }
        }

        void LoadGlobalData() {
            checkPoint = tutorialPhase = DataManager.Instance.TutorialPhase;
        }

        public void StartTutorial() {
            isActive = true;
            isFinished = false;
            tutorialPanel.SetActive(true);
            LoadPhase(tutorial.phases[checkPoint]);            
        }

        public void EndTutorial() {
            isActive = false;
            isFinished = true;
            tutorialPanel.SetActive(false);
            // A default-constructed phase reapplies UI settings from Phase's defaults and detaches
            // the previous phase's listener.
            LoadPhase(new Tutorial.Phase());
            // Puts checkPoint past the last index, which the test in Start reads as finished.
            checkPoint = tutorial.phases.Length;

            foreach(Passive p in GlobalManager.Instance.blacksmith.passives) {
                // These two passives are unlocked by name before UpdatePassives and CheckAll run,
                // so those calls already see them.
                if (p.name == "CriticalMultiplier" || p.name == "CriticalProbability") {
                    p.unlocked = true;
                }
            }
            GlobalManager.Instance.blacksmith.UpdatePassives();
            GlobalManager.Instance.CheckAll();
            GlobalManager.Instance.InstantiateNotificationManager();

            GameCenterManager.Instance.CheckAchievement(GameCenterManager.Achievement.TUTORIAL);
        }

        public void Reset() {
            isActive = false;
            isFinished = false;
            tutorialPhase = checkPoint = 0;
            // Progress returns to phase 0 with the tutorial inactive, and tagged types are scanned
            // again so a later StartTutorial can hook events.
            SearchClassesEvents();
        }

        void LoadPhase(Tutorial.Phase phase) {
            //Bloqueo del territorio
            blockPanel.gameObject.SetActive(phase.blockPanel);

            //Guardado del progreso
            if (phase.checkPoint) {
                // A phase marked as checkpoint records its own index as the resume point.
                checkPoint = tutorialPhase;
            }

            //Escenas
            if (phase.forceScene) {
                ObjectLoader.Instance.LoadSceneObject(phase.scenes[phase.sceneSelected]);
            }

            //Pantalla de texto
            nextButton.interactable = phase.texts.Count > 1 || (phase.texts.Count > 0 && phase.canHideText);

            // The next button works with two or more texts, or with one text if the phase lets it
            // be hidden; an empty list hides the panel, and textSelected restarts at 0 on each
            // load.
            textPanel.gameObject.SetActive(phase.texts.Count > 0);
            if (textPanel.gameObject.activeSelf) {
                phase.textSelected = 0;
                textPanel.GetComponentInChildren<TextMeshProUGUI>().text = phase.texts[phase.textSelected];

                // Up wins over middle and middle over down; with none set the panel keeps its
                // previous position.
                if (phase.textUp) {
                    textPanel.anchoredPosition = panelUp;
                } else if (phase.textMiddle) {
                    textPanel.anchoredPosition = panelMiddle;
                } else if (phase.textDown) {
                    textPanel.anchoredPosition = panelDown;
                }
            }

            //interacciones interfaz
            shopButton.interactable = phase.shopButton;
            hammerButton.interactable = phase.hammerButton;
            materialsButton.interactable = phase.materialsButton;
            potionsButton.interactable = phase.potionsButton;
            missionButton.interactable = phase.missionButton;
            galleryButton.interactable = phase.galleryButton;

            //Animaciones interfaz
            if (phase.shopButton && phase.anim) {
                shopButton.animator.SetTrigger("Tutorial");
            }
            if (phase.hammerButton && phase.anim) {
                hammerButton.animator.SetTrigger("Tutorial");
            }
            if (phase.materialsButton && phase.anim) {
                materialsButton.animator.SetTrigger("Tutorial");
            }
            if (phase.potionsButton && phase.anim) {
                potionsButton.animator.SetTrigger("Tutorial");
            }
            if (phase.missionButton && phase.anim) {
                missionButton.animator.SetTrigger("Tutorial");
            }
            if (phase.galleryButton && phase.anim) {
                galleryButton.animator.SetTrigger("Tutorial");
            }
            // The warehouse button animates whenever the phase flags it, regardless of anim, and
            // its interactable state is left unchanged.
            if (phase.warehouseButton) {
                warehouseButton.animator.SetTrigger("Tutorial");
            }

            //Quita el listener empleado en la fase anterior
            if (lastEvent != null) {
                // Removal must happen before unityAction is reassigned below, since RemoveListener
                // only detaches the same delegate instance that was added; reversed, the old
                // listener would stay and complete later phases too.
                lastEvent.RemoveListener(unityAction);
            }

            //Enganche a eventos
            reference = null;

            //Designa al action
            unityAction = () => {
                CompletePhase();
            };

            //Create Mission
            if (phase.createMission && GlobalManager.Instance.currentMissions.Count == 0) {
                // A mission is forced only when none exist, so reloading the phase does not add
                // another.
                MissionsManager.Instance.ForceNewMission();
            }

            //Stop Servant
            if (phase.stopExtasis) {
                GlobalManager.Instance.blacksmith.RemoveEnergy();
            }

            //Send Gems
            if (phase.gems != 0) {
                // Gems go out when the phase always gives them or the player holds none; a player
                // who already has gems gets nothing otherwise.
                if (phase.giveAlwaysGems || GlobalManager.Instance.gems == 0) {
                    CoinSpawner.Gems(phase.gems);
                }
            }

            // Show Warehouse
            if (phase.showWarehouse) {
                GameManager.Instance.warehouse.Show();
            } else {
                GameManager.Instance.warehouse.Hide();
            }

            //Comprueba los eventos existentes en las clases
            CheckReferenceEvents(phase);
        }

        void CompletePhase() {
            // Ignored once the tutorial is inactive, so a late event cannot advance it.
            if (!isActive) {
                return;
            }
            // With 20 phases, completing index 19 makes it 20, which exceeds 19 and ends the
            // tutorial.
            if (++tutorialPhase > tutorial.phases.Length - 1) {
                EndTutorial();
            } else {
                LoadPhase(tutorial.phases[tutorialPhase]);
            }
        }

        public void CheckReferenceEvents(Tutorial.Phase phase = null) {
            // A non-null reference means a listener is already attached for this phase, so
            // repeated calls do nothing until LoadPhase clears it; if no instance of the class
            // existed yet, reference stays null and a later call with no argument retries against
            // the current phase.
            if (!isActive || reference != null) {
                return;
            }
            if (phase == null) {
                phase = tutorial.phases[tutorialPhase];
            }

            if (phase.useEvents) {
                //Busca la clase en la lista de eventos
                ClassEvents cEvents = classesEvents.Find(x => x.classType.Name == phase.classSelected);

                //Busca el evento en la lista de la clase
                if (cEvents != null) {
                    FieldInfo fInfo = cEvents.eventsList.Find(x => x.Name == phase.eventSelected);

                    //Si existe le engancha su listener
                    if (fInfo != null) {
                        //Busca las unidades existentes de su tipo y le engancha el listener
                        reference = FindObjectOfType(cEvents.classType);         //Busca el objeto
                        if (reference != null) {
                            //enganche
                            lastEvent = fInfo.GetValue(reference) as UnityEvent;
                            if (lastEvent != null) {
                                lastEvent.AddListener(unityAction);
                            } else {
                                Debug.LogError("El evento no existe");
                            }
                        } else {
                            // No hay reference de primeras
                        }
                    } else {
                        Debug.LogError("No existe el fInfo: " + phase.eventSelected);
                    }
                } else {
                    Debug.LogError("No existe la clase: " + phase.classSelected);
                }
            }
        }

        //Button Method
        public void NextPhaseOrText() {
            if (!isActive) {
                return;
            }
            // Example with three texts: textSelected 0 and tTotal 2 show texts[1], then texts[2],
            // and the third press moves on or waits for the event.
            int tSelected = tutorial.phases[tutorialPhase].textSelected;
            int tTotal = tutorial.phases[tutorialPhase].texts.Count - 1;
            if (tSelected < tTotal) {
                textPanel.GetComponentInChildren<TextMeshProUGUI>().text = tutorial.phases[tutorialPhase].texts[++tutorial.phases[tutorialPhase].textSelected];
            } else {
                // Solo para las que no usan eventos
                if (!tutorial.phases[tutorialPhase].useEvents) {  
                    // Analytics get the 1-based step number, only for checkpoint phases.
                    if (tutorial.phases[tutorialPhase].checkPoint) {
                        AnalyticsHelper.TutorialStepCompleted(tutorialPhase + 1);
                    }
                    if (++tutorialPhase > tutorial.phases.Length - 1) {
                        EndTutorial();
                    } else {
                        LoadPhase(tutorial.phases[tutorialPhase]);                       
                    }
                } else {
                    // Event-driven phases hide the text and wait for their hooked event to call
                    // CompletePhase.
                    textPanel.gameObject.SetActive(false);       // Si usa eventos espera a que se invoque
                }
            }
            AudioManager.Instance.Play("TutorialPanel", false, false);
        }

        void SearchClassesEvents() {
            // Only types in the executing assembly that carry TutorialClassAttribute themselves
            // are scanned; each gets an entry even when none of its fields are tagged.
            var types = Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => t.GetCustomAttributes(false).Any(x => x is TutorialClassAttribute))
                .ToList();

            foreach (var type in types) {
                ClassEvents cEvent = new ClassEvents();
                cEvent.classType = type;

                var events = type.GetFields(flags)
                    .Where(ev => ev.GetCustomAttributes(false).Any(x => x is TutorialEventAttribute))
                    .ToList();

                foreach (var ev in events) {
                    cEvent.eventsList.Add(ev);
                }
                classesEvents.Add(cEvent);
            }
        }
    }
}
