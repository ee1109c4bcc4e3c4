// Stand-in for UnityEngine.SceneManagement: scenes are the host's build list (EngineHost.AddScene); a load happens at the start of the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal int m_Handle;
		public string name { get { return SceneManager.Info(m_Handle).Item1; } }
		public int buildIndex { get { return SceneManager.Info(m_Handle).Item2; } }
		/// <summary>
		/// Unity's Scene.GetRootGameObjects is public; here it is internal, so game code cannot
		/// call it.
		/// </summary>
		internal GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.transform.parent == null && go.scene.m_Handle == m_Handle)
					roots.Add(go);
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		internal const int DontDestroyHandle = -1;
		internal static readonly Dictionary<int, (string, int)> s_Loaded = new Dictionary<int, (string, int)>();
		internal static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(int, LoadSceneMode, AsyncOperation)>();

		internal static (string, int) Info(int handle)
		{
			if (handle == DontDestroyHandle)
				return ("DontDestroyOnLoad", -1);
			return s_Loaded.TryGetValue(handle, out (string, int) info) ? info : ("", -1);
		}
		internal static Scene SceneFromHandle(int handle) { return new Scene { m_Handle = handle }; }

		public static Scene GetActiveScene() { return SceneFromHandle(Engine.ActiveSceneHandle); }

		/// <summary>
		/// Unity also offers LoadScene by name and LoadSceneAsync by build index; this stub takes
		/// only a build index for LoadScene and only a name for LoadSceneAsync.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(sceneBuildIndex, null, mode, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(Find(sceneName), sceneName, mode, new AsyncOperation()); }

		// By name or by path ("Assets/Scenes/menu.unity", "Scenes/menu"), ignoring case, as Unity matches them.
		static int Find(string sceneName)
		{
			if (sceneName == null)
				return -1;
			for (int i = 0; i < EngineHost.s_Scenes.Count; i++)
			{
				string n = EngineHost.s_Scenes[i].Name;
				if (string.Equals(sceneName, n, StringComparison.OrdinalIgnoreCase) || sceneName.EndsWith("/" + n, StringComparison.OrdinalIgnoreCase) || sceneName.EndsWith("/" + n + ".unity", StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		static AsyncOperation Queue(int index, string sceneName, LoadSceneMode mode, AsyncOperation op)
		{
			if (index < 0 || index >= EngineHost.s_Scenes.Count)
			{
				if (sceneName != null)
					Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
				else
					Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.\nTo add a scene to the build settings use the menu File->Build Settings...");
				return null;
			}
			s_Pending.Add((index, mode, op));
			return op;
		}

		// Runs the queued loads at the start of a frame; an async load waits while allowSceneActivation is false.
		internal static void ProcessPending()
		{
			List<(int index, LoadSceneMode mode, AsyncOperation op)> ready = new List<(int, LoadSceneMode, AsyncOperation)>();
			for (int i = 0; i < s_Pending.Count; i++)
			{
				AsyncOperation op = s_Pending[i].op;
				if (op != null && !op.allowSceneActivation)
				{
					op.m_Progress = 0.9f;
					continue;
				}
				ready.Add(s_Pending[i]);
				s_Pending.RemoveAt(i--);
			}
			foreach ((int index, LoadSceneMode mode, AsyncOperation op) in ready)
			{
				LoadNow(index, mode);
				op?.Complete();
			}
		}

		internal static Scene LoadNow(int index, LoadSceneMode mode)
		{
			// The player settings' preloaded assets (Resources paths in ProjectSettings/PreloadedAssets.json) load at start.
			string preloaded = Path.Combine(EngineHost.SettingsRoot, "PreloadedAssets.json");
			if (s_Counter == 0 && File.Exists(preloaded))
				foreach (string path in JArray.Parse(File.ReadAllText(preloaded)).Values<string>())
					Resources.Load<ScriptableObject>(path);
			if (mode == LoadSceneMode.Single)
			{
				foreach (int h in new List<int>(s_Loaded.Keys))
				{
					Scene s = SceneFromHandle(h);
					foreach (GameObject root in s.GetRootGameObjects())
						Engine.DestroyNow(root);
					s_Loaded.Remove(h);
				}
				if (Engine.ActiveSceneHandle == 0)
					foreach (GameObject root in SceneFromHandle(0).GetRootGameObjects())
						Engine.DestroyNow(root);
			}
			int handle = ++s_Counter;
			s_Loaded[handle] = (EngineHost.s_Scenes[index].Name, index);
			Scene scene = SceneFromHandle(handle);
			if (mode == LoadSceneMode.Single)
				Engine.ActiveSceneHandle = handle;
			Serializer.BuildScene(EngineHost.s_Scenes[index].Roots, handle);
			return scene;
		}
		static int s_Counter;

		internal static void Reset()
		{
			s_Loaded.Clear();
			s_Pending.Clear();
			s_Counter = 0;
		}
	}
}
