using UnityEngine;

/// <summary>
/// Esta clase sirva para lanzar la escena correcta en el scene manager desde Tween, 
/// ya que directamente Tween solo permite llamar a funciones
/// </summary>
public class SceneDummy : MonoBehaviour
{
    /// <summary>
    /// Forwards to the scene manager singleton, which must already exist when the tween fires.
    /// </summary>
    public void Load(string scene)
    {
        VelbetixSceneManager.Instance.LoadAsyncNextScene(scene);
    }

    public void UnLoad()
    {
        VelbetixSceneManager.Instance.UnLoadAsyncNextScene();
    }
}
