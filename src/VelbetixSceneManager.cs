/*
 * Singleton that changes scenes asynchronously by name. LoadAsyncNextScene loads the given scene,
 * and UnLoadAsyncNextScene returns to mainScene, which replaces the current scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VelbetixSceneManager : MonoBehaviour
{
    public static VelbetixSceneManager Instance { get; private set; }
    [SerializeField] string mainScene = "Menu";
    string sceneLoaded;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    AsyncOperation async;

    public void LoadAsyncNextScene(string scene)
    {
        sceneLoaded = scene;
        StartCoroutine(LoadASync());
    }

    /// <summary>
    /// LoadSceneAsync's default single mode replaces the open scene; async holds the latest
    /// operation.
    /// </summary>
    IEnumerator LoadASync()
    {
        async = SceneManager.LoadSceneAsync(sceneLoaded);

        yield return async;
    }

    public void UnLoadAsyncNextScene()
    {
        StartCoroutine(UnLoadASync());
    }

    IEnumerator UnLoadASync()
    {
        async = SceneManager.LoadSceneAsync(mainScene);

        yield return async;
    }
}
