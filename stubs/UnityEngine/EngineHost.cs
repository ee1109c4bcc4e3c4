// Stand-in for the Unity player's host side: the API the console player and the tests drive the engine with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public sealed class SceneDef
		{
			public string Name;
			public string[] Roots; // Resources paths of the root prefabs, in scene order
		}

		internal static readonly List<SceneDef> s_Scenes = new List<SceneDef>();
		static string s_ResourcesRoot, s_SettingsRoot;

		// Folder of Resources/<path>.json (default: "Resources" next to the running assembly).
		public static string ResourcesRoot
		{
			get { return s_ResourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_ResourcesRoot = value; Serializer.ClearCache(); }
		}
		// Folder of project settings such as Physics2D.json (default: "ProjectSettings" next to the running assembly).
		public static string SettingsRoot
		{
			get { return s_SettingsRoot ?? Path.Combine(AppContext.BaseDirectory, "ProjectSettings"); }
			set { s_SettingsRoot = value; Physics2D.Reset(); }
		}
		// Where PlayerPrefs.json lives (Application.persistentDataPath); null returns to the default.
		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; PlayerPrefs.Reload(); }
		}


		// Seen through Application.internetReachability.
		public static NetworkReachability InternetReachability { get { return Application.internetReachability; } set { Application.internetReachability = value; } }

		// Log sink for Debug.*; default: Log to stdout, the rest to stderr.
		public static Action<LogType, string> LogHandler;
		// Exceptions logged since the last Reset (thrown by game callbacks, or passed to Debug.LogException).
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; private set; }

		// ---- scenes (index = build order) ----
		public static void AddScene(string name, params string[] rootPrefabs) { s_Scenes.Add(new SceneDef { Name = name, Roots = rootPrefabs }); }
		public static void ClearScenes() { s_Scenes.Clear(); }
		// Loads a build scene at once (SceneManager.LoadScene waits for the next frame).
		public static Scene LoadScene(int buildIndex) { return SceneManager.LoadNow(buildIndex, LoadSceneMode.Single); }

		// Destroys everything (OnDisable/OnDestroy sent), forgets loaded assets, scenes, input, logs; time back to 0; PlayerPrefs re-read.
		public static void Reset()
		{
			foreach (GameObject go in Engine.LiveObjects().Where(g => g.transform.parent == null).ToList())
				Engine.DestroyNow(go);
			foreach (ScriptableObject so in Engine.Scriptables.ToList())
				Engine.DestroyNow(so);
			Engine.Clear();
			Serializer.ClearCache();
			SceneManager.Reset();
			s_Scenes.Clear();
			Physics2D.Reset();
			Input.Reset();
			Time.Reset();
			Exceptions.Clear();
			QuitRequested = false;
			PlayerPrefs.Reload();
		}

		// ---- frames ----
		public static void Step() { Engine.Frame(); }
		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Engine.Frame();
		}
		// Runs as many frames as cover the given seconds (Time.FrameLength each).
		public static void Run(float seconds) { Frames((int)Math.Ceiling(seconds / Time.FrameLength - 1e-3)); }

		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		// OnApplicationQuit to everything, then PlayerPrefs.Save().
		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
		internal static void RequestQuit() { QuitRequested = true; }

		// ---- input for the next frame ----
		public static void KeyDown(KeyCode key) { Input.s_Down.Add(key); }
		// A touch at screen pixels (origin bottom-left); also sets mousePosition.
		public static void Touch(float x, float y, TouchPhase phase)
		{
			Vector2 pos = new Vector2(x, y);
			Input.s_Touches.Clear();
			Input.s_Touches.Add(new Touch { deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - (Vector2)Input.s_Mouse, phase = phase });
			Input.s_Mouse = new Vector3(x, y, 0f);
		}

		// ---- what is alive ----
		// Components (active objects only unless includeInactive) and ScriptableObjects of type T, in scene order.
		public static List<T> FindAll<T>(bool includeInactive = false) { return Engine.FindObjects(typeof(T), includeInactive).OfType<T>().ToList(); }
		public static List<Object> FindAll(Type type, bool includeInactive = false) { return Engine.FindObjects(type, includeInactive).ToList(); }
		// Resolves a type name of the game or the engine ("GameManager", "UnityEngine.UI.Button").
		public static Type FindType(string name) { return Serializer.FindType(name, typeof(object)); }
		// Full path of an object in its hierarchy ("Canvas/Panel/Button").
		public static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				p = t.name + "/" + p;
			return p;
		}

		// Calls a public method by name, as a button's persistent call does, with an optional argument converted to its parameter
		// type (strings are parsed for numbers, bools and enums); a property accessor only of the engine's own types (a widget's
		// value, as its input sets it). An IEnumerator result starts as a coroutine on a MonoBehaviour.
		public static object Call(object target, string method, object arg = null)
		{
			Type type = target.GetType();
			MethodInfo m = Engine.Pick(type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == method && (!x.IsSpecialName || x.DeclaringType.Assembly == typeof(EngineHost).Assembly)), arg != null);
			if (m == null)
				throw new MissingMethodException(type.Name, method);
			object r;
			try
			{
				r = m.Invoke(target, Engine.Args(m, arg));
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(Engine.Unwrap(e)).Throw();
				throw;
			}
			if (r is IEnumerator e2 && target is MonoBehaviour mb)
				mb.StartCoroutine(e2);
			return r;
		}

		internal static void Write(LogType type, object message)
		{
			string text = message is Exception ex ? ex.ToString() : message?.ToString() ?? "Null";
			if (message is Exception e)
				Exceptions.Add(e);
			if (LogHandler != null)
				LogHandler(type, text);
			else if (type == LogType.Log)
				Console.Out.WriteLine(text);
			else
				Console.Error.WriteLine("[" + type + "] " + text);
		}
	}
}
