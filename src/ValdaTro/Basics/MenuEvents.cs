using UnityEngine;
using UnityEngine.SceneManagement;

namespace ValdaTro.Basics {
    public class MenuEvents : MonoBehaviour {

        [Header("Drag")]
        public Transform background;

        Rigidbody2D rb;

        /// <summary>
        /// World points at the left and right screen edges at mid-height, used to probe for limit
        /// colliders.
        /// </summary>
        Vector3 rightScreenRayCastWorld;
        Vector3 leftScreenRayCastWorld;

        bool hasDragged;        // Problema con el fisicsDrag, si se ha dado un toque 
        public float dragVelocity = 1;   // para que no ocurra al soltar el Drag

        public float force = 10;

        bool canMoveLeft = true;
        bool canMoveRight = true;

        void Start() {
            //Obtengo la posicion de card izquierda y derecha de la pantalla y las transformo en vectores de raycast
            Vector3 rScreenRayCastScreen = new Vector3(Screen.width, Screen.height / 2);
            Vector3 lScreenRayCastScreen = new Vector3(0, Screen.height / 2);

            //convierto las esquinas para conseguir los raycast verticales
            rightScreenRayCastWorld = Camera.main.ScreenToWorldPoint(rScreenRayCastScreen);
            leftScreenRayCastWorld = Camera.main.ScreenToWorldPoint(lScreenRayCastScreen);
            
            //Cojo la referencia del p
            rb = GetComponent<Rigidbody2D>();
        }

        void Update() {
            CheckForBackgroundLimits();
            HitObjects();


            //Debugging keyboard
            if (Input.GetKeyDown(KeyCode.G)) {
                VelbetixSceneManager.Instance.LoadAsyncNextScene("Game");
            }
            if (Input.GetKeyDown(KeyCode.S)) {
                VelbetixSceneManager.Instance.LoadAsyncNextScene("Shop");
            }
            if (Input.GetKeyDown(KeyCode.A)) {
                VelbetixSceneManager.Instance.LoadAsyncNextScene("Servant");
            }
            if (Input.GetKeyDown(KeyCode.M)) {
                VelbetixSceneManager.Instance.LoadAsyncNextScene("Missions");
            }
            if (Input.GetKeyDown(KeyCode.Escape)) {
                // Escape (Android back) moves the app to the background instead of quitting.
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call<bool>("moveTaskToBack", true);
            }
        }

        void FixedUpdate() {
            DragBackgroundRB();
        }

        // Checkea el raycast en cada lado de la pantalla, para estudiar si tocan con el limite y no poder seguir
        // El limite es un box collider que ocupa toda la dimensión
        void CheckForBackgroundLimits() {
            // A zero direction makes the raycast test only the point itself.
            RaycastHit2D rightHit = Physics2D.Raycast(rightScreenRayCastWorld, Vector2.zero);
            RaycastHit2D leftHit = Physics2D.Raycast(leftScreenRayCastWorld, Vector2.zero);
            // Touching a "Limit" blocks motion that way and stops all velocity, not only the
            // blocked direction.
            if (leftHit.collider != null && leftHit.collider.tag == "Limit") {
                canMoveLeft = false;
                rb.velocity = Vector2.zero;
            } else {
                canMoveLeft = true;
            }
            if (rightHit.collider != null && rightHit.collider.tag == "Limit") {
                canMoveRight = false;
                rb.velocity = Vector2.zero;
            } else {
                canMoveRight = true;
            }
        }

        /// <summary>
        /// Moves the background transform directly; nothing shown calls it.
        /// </summary>
        void DragBackground() {
            foreach (Touch touch in Input.touches) {
                if (touch.phase == TouchPhase.Moved) {
                    // Se va a la derecha
                    if (touch.deltaPosition.x < 0 && canMoveRight) {
                        background.Translate(Vector2.right * touch.deltaPosition.x * dragVelocity);
                        continue;
                    }
                    // Se va a la izquierda
                    if (touch.deltaPosition.x > 0 && canMoveLeft) {
                        background.Translate(Vector2.right * touch.deltaPosition.x * dragVelocity);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Runs in FixedUpdate because it adds physics force; only the first touch counts.
        /// </summary>
        void DragBackgroundRB() {
            if (Input.touchCount > 0) { 
                if (Input.touches[0].phase == TouchPhase.Began) {
                    //Fricction on
                    rb.drag = 10;
                } else if (Input.touches[0].phase == TouchPhase.Moved) {
                    // Friction off
                    rb.drag = 1f;

                    Touch t = Input.touches[0];
                    // Se va a la derecha
                    if (t.deltaPosition.x < 0 && canMoveRight) {
                        // Force scales with finger movement this step; force 10 and delta -3 gives
                        // -30 on x.
                        rb.AddForce(Vector2.right * t.deltaPosition.x * force);
                    }
                    // Se va a la izquierda
                    if (t.deltaPosition.x > 0 && canMoveLeft) {
                        rb.AddForce(Vector2.right * t.deltaPosition.x * force);
                    }
                }
            }        
        }

        //Deteccion input ardo si se mueve o no    
        void HitObjects() {
            if (Input.touchCount > 0) {
                if (Input.touches[0].phase == TouchPhase.Began) {
                    hasDragged = false;
                } else if (Input.touches[0].phase == TouchPhase.Moved) {
                    hasDragged = true;
                } else if (!hasDragged && Input.touches[0].phase == TouchPhase.Ended) {
                    // Uses Input.mousePosition, which Unity sets to the first touch on mobile.
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero);
                    // Only colliders tagged "Object" react, and they must carry a TouchEvent.
                    if (hit.collider != null && hit.collider.tag == "Object") {
                        // Coge el evento del objeto y le activa su evento de touch
                        TouchEvent touchEvent = hit.collider.GetComponent<TouchEvent>();
                        if (touchEvent == null) { Debug.LogError("No tiene un evento de touch"); } else {
                            touchEvent.Touched();
                        }
                    }
                }
            }
        }

        void Accelerometer() {
        }    
    }
}
