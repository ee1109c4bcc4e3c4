/*
 * Boot-screen loader that survives scene changes and shows the app version. It waits loadDelay
 * seconds, then loads obsolete, user and title data through DataManager in that order and only
 * then enables saving. It then loads loadScene asynchronously, filling a slider as it goes, and
 * preloads all menus once the scene has loaded.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ValdaTro.Basic
{
	public class LoadGame : MonoBehaviour
	{
		public TextMeshProUGUI version;

		[SerializeField]
		private Slider loadSlider;

		private bool loadCompleted;

		private AsyncOperation async;

		public string loadScene = "menu";

		public float loadDelay = 0.5f;

		[Range(0.5f, 1f)]
		public float maxLoad = 0.8f;

		private void Awake()
		{
			Object.DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			loadSlider.value = 0f;
			StartCoroutine(LoadScene());
			version.text = Application.version;
		}

		private void Update()
		{
			if (async != null && !loadCompleted)
			{
				loadSlider.value = async.progress;
				// Once progress passes maxLoad the bar jumps to full and stops following progress;
				// with 0.8, a reading of 0.85 shows a full bar.
				if (async.progress > maxLoad && !loadCompleted)
				{
					loadSlider.value = loadSlider.maxValue;
					loadCompleted = true;
				}
			}
		}

		private IEnumerator LoadScene()
		{
			DataManager data = DataManager.Instance;
			yield return new WaitForSeconds(loadDelay);
			data.LoadObsolete();
			yield return DataManager.LoadAllUserData();
			yield return DataManager.LoadAllTitleData();
			data.canSave = true;
			async = SceneManager.LoadSceneAsync(loadScene);
			yield return async;
			ObjectLoader.Instance.PreLoadAllMenus();
		}
	}
}
