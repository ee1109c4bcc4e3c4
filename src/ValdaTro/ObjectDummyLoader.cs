/*
 * MonoBehaviour whose two public methods forward a name to ObjectLoader.Instance.LoadSceneObject,
 * the second also passing true.
 */
using UnityEngine;

namespace ValdaTro
{
    public class ObjectDummyLoader : MonoBehaviour
    {
        public void LoadSceneObject(string name)
        {
            ObjectLoader.Instance.LoadSceneObject(name);
        }

        public void LoadSceneObjectOnTop(string name)
        {
            ObjectLoader.Instance.LoadSceneObject(name, true);
        }
    }
}
