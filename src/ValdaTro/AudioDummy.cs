/*
 * Forwards named sounds to AudioManager. Setting critik makes the next PlaySmash play the critical
 * sound once and then clears the flag.
 */
using UnityEngine;

namespace ValdaTro
{
    public class AudioDummy : MonoBehaviour
    {
        public void PlaySound(string name)
        {
            // The call is ignored when there is no AudioManager or the name is empty.
            if (AudioManager.Instance != null && !string.IsNullOrEmpty(name))
            {
                AudioManager.Instance.Play(name);
            }
        }

        [HideInInspector]
        public bool critik;
        public void PlaySmash()
        {
            if (critik)
            {
                AudioManager.Instance.Play("SmashCritick");
                critik = false;
            }
            else
            {
                AudioManager.Instance.Play("Smash");
            }
        }
    }
}
