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
		internal static double s_Time, s_Unscaled;
		internal static int s_Frame;
		internal static bool s_InFixed;
		static float s_Scale = 1f;

		/// <summary>
		/// Each frame counts as the fixed FrameLength times timeScale, unlike Unity, where
		/// deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : FrameLength * s_Scale; } }
		public static float fixedDeltaTime { get; set; } = FrameLength;
		public static float time { get { return (float)s_Time; } }
		public static double timeAsDouble { get { return s_Time; } }
		public static double realtimeSinceStartupAsDouble { get { return s_Unscaled; } }
		public static float timeScale { get { return s_Scale; } set { s_Scale = Math.Max(0f, value); } }

		internal static void Reset()
		{
			s_Time = s_Unscaled = 0;
			s_Frame = 0;
			s_Scale = 1f;
			fixedDeltaTime = FrameLength;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 deltaPosition { get; set; }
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

	// Input for the current frame, set by EngineHost: keys and touches last one frame.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		internal static readonly List<Touch> s_Touches = new List<Touch>();
		internal static Vector3 s_Mouse;

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Touches.Clear();
		}
		internal static void Reset()
		{
			EndFrame();
			s_Mouse = Vector3.zero;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	// Messages go to EngineHost.LogHandler (console by default).
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write(LogType.Log, message); }
		public static void LogWarning(object message) { EngineHost.Write(LogType.Warning, message); }
		public static void LogError(object message) { EngineHost.Write(LogType.Error, message); }
		public static void LogException(Exception exception) { EngineHost.Write(LogType.Exception, exception); }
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

		public static string productName { get; } = "Game";
		public static string version { get; } = "1.0";
		/// <summary>
		/// Always false in this stub, unlike Unity, where it is true while running inside the
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform { get; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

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

		/// <summary>
		/// Only logs the address in this stub, unlike Unity, which hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { EngineHost.RequestQuit(); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable, with fixed defaults, in this stub; in Unity width and height are read-only and
		/// report the real window size.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
