// Stand-in for UnityEngine Time, Input, Debug, Application, Screen and their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Time advances by whole frames of FrameLength seconds (no sleeping); see EngineHost.
	public static class Time
	{
		public const float FrameLength = 1f / 30f;
		internal static double s_Time, s_Unscaled, s_Fixed, s_LevelLoad;
		internal static int s_Frame;
		internal static bool s_InFixed;
		static float s_Scale = 1f;

		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : FrameLength * s_Scale; } }
		public static float unscaledDeltaTime { get { return FrameLength; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = FrameLength;
		public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float time { get { return (float)s_Time; } }
		public static double timeAsDouble { get { return s_Time; } }
		public static float fixedTime { get { return (float)s_Fixed; } }
		public static float unscaledTime { get { return (float)s_Unscaled; } }
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static double realtimeSinceStartupAsDouble { get { return s_Unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoad); } }
		public static int frameCount { get { return s_Frame; } }
		public static float timeScale { get { return s_Scale; } set { s_Scale = Math.Max(0f, value); } }

		internal static void Reset()
		{
			s_Time = s_Unscaled = s_Fixed = s_LevelLoad = 0;
			s_Frame = 0;
			s_Scale = 1f;
			fixedDeltaTime = FrameLength;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	// Input for the current frame, set by EngineHost (keys and touches last one frame; touches also drive mouse button 0).
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		internal static readonly List<Touch> s_Touches = new List<Touch>();
		internal static Vector3 s_Mouse;

		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key) || s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		static KeyCode Parse(string name) { return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None; }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		public static bool anyKey { get { return s_Down.Count > 0 || s_Held.Count > 0; } }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool touchSupported { get { return true; } }

		// A key pressed for one frame is released the next; mouse button 0 stays held from a touch's Began to its Ended.
		internal static void EndFrame()
		{
			List<KeyCode> released = new List<KeyCode>();
			foreach (KeyCode k in s_Down)
				if (k < KeyCode.Mouse0)
					released.Add(k);
				else
					s_Held.Add(k);
			s_Held.ExceptWith(s_Up);
			s_Down.Clear();
			s_Up.Clear();
			s_Up.UnionWith(released);
			s_Touches.Clear();
		}
		internal static void Reset()
		{
			s_Down.Clear();
			s_Held.Clear();
			s_Up.Clear();
			s_Touches.Clear();
			s_Mouse = Vector3.zero;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	// Messages go to EngineHost.LogHandler (console by default).
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { EngineHost.Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { EngineHost.Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { EngineHost.Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { EngineHost.Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) EngineHost.Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) EngineHost.Write(LogType.Assert, message); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
		Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
		Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
		Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
		Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
		Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	public static class Application
	{
		static string s_DataPath;

		public static string productName { get; internal set; } = "Game";
		public static string companyName { get; internal set; } = "DefaultCompany";
		public static string identifier { get; internal set; } = "com.DefaultCompany.Game";
		public static string version { get; internal set; } = "1.0";
		public static string unityVersion { get { return "2019.4.0f1"; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isFocused { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform { get; internal set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }

		// $UNITY_PERSISTENT_DATA_PATH, else <local application data>/<productName> (~/.local/share/<productName> on Linux); created on first use.
		public static string persistentDataPath
		{
			get
			{
				string p = s_DataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
				{
					string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					p = string.IsNullOrEmpty(root) ? Path.GetFullPath("save") : Path.Combine(root, productName);
				}
				Directory.CreateDirectory(p);
				return p;
			}
			internal set { s_DataPath = value; }
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Quit(0); }
		public static void Quit(int exitCode) { EngineHost.RequestQuit(exitCode); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
