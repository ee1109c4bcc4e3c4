/*
 * Flickers a shared intensity. It picks a random target between minIntensity and maxIntensity and
 * a random speed, steps toward the target each frame, and picks again once within 0.07 of it.
 * intensity is static, so every instance writes the same value.
 */
using UnityEngine;
namespace ValdaTro
{
    public class ChimneyLight : MonoBehaviour 
    {
        [SerializeField] float maxSpeed = 5;
        [SerializeField] float minSpeed = 1;
        [SerializeField, Range(0, 1)] float maxIntensity = 0.4f;
        [SerializeField, Range(0, 1)] float minIntensity = 0.2f;
		[SerializeField] float startIntensity = 0.5f;

		public static float intensity {get; private set;}
		
		float currentSpeed;
		float objectiveIntensity;
		bool glowing = false;
        
        void Start(){
            intensity = startIntensity;
        }

        void Update() {
            if (!glowing) {
                currentSpeed = Random.Range(minSpeed, maxSpeed);
                objectiveIntensity = Random.Range(minIntensity, maxIntensity);
                // The speed goes negative when the target lies below the current value, so the
                // step heads toward it.
                if (objectiveIntensity < intensity)
                    currentSpeed *= -1;
                glowing = true;
            }
            else {
                intensity += currentSpeed * Time.deltaTime;
                if (intensity < 0)
                {
                    intensity = 0;
                }
                // These checks flip the direction whenever a step overshoots, so intensity settles
                // into the 0.07 band instead of drifting away.
                if ((objectiveIntensity - intensity >= 0) && (currentSpeed < 0))
                {
                    currentSpeed *= -1;
                }
                if ((objectiveIntensity - intensity < 0) && (currentSpeed >= 0))
                {
                    currentSpeed *= -1;
                }

                // For example, with a target of 0.3, reaching 0.25 ends this glow, and a new
                // target is chosen on the next frame.
                if (Mathf.Abs(intensity - objectiveIntensity) < 0.07f)
                {
                    glowing = false;
                }
            }
        }
    }
}
