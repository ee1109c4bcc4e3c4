// Stand-in for UnityEngine.PlayerPrefs: kept in <Application.persistentDataPath>/PlayerPrefs.json, written on Save() and on quit.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	// File: { "ints": {key: n}, "floats": {key: x}, "strings": {key: "s"} }; a key lives in one section.
	public class PlayerPrefs
	{
		static Dictionary<string, int> s_Ints;
		static Dictionary<string, float> s_Floats;
		static Dictionary<string, string> s_Strings;

		internal static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			s_Ints = new Dictionary<string, int>();
			s_Floats = new Dictionary<string, float>();
			s_Strings = new Dictionary<string, string>();
			if (!File.Exists(FilePath))
				return;
			try
			{
				JObject j = JObject.Parse(File.ReadAllText(FilePath));
				s_Ints = j["ints"]?.ToObject<Dictionary<string, int>>() ?? s_Ints;
				s_Floats = j["floats"]?.ToObject<Dictionary<string, float>>() ?? s_Floats;
				s_Strings = j["strings"]?.ToObject<Dictionary<string, string>>() ?? s_Strings;
			}
			catch (JsonException e)
			{
				Debug.LogError("PlayerPrefs: unreadable " + FilePath + ": " + e.Message);
			}
		}
		static void Ensure()
		{
			if (s_Ints == null)
				Reload();
		}
		static void Remove(string key)
		{
			Ensure();
			s_Ints.Remove(key);
			s_Floats.Remove(key);
			s_Strings.Remove(key);
		}

		public static void SetInt(string key, int value) { Remove(key); s_Ints[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { Ensure(); return s_Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Remove(key); s_Floats[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { Ensure(); return s_Floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Remove(key); s_Strings[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { Ensure(); return s_Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { Ensure(); return s_Ints.ContainsKey(key) || s_Floats.ContainsKey(key) || s_Strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); }
		public static void DeleteAll() { Remove(""); s_Ints.Clear(); s_Floats.Clear(); s_Strings.Clear(); }
		public static void Save()
		{
			Ensure();
			JObject j = new JObject { ["ints"] = JObject.FromObject(s_Ints), ["floats"] = JObject.FromObject(s_Floats), ["strings"] = JObject.FromObject(s_Strings) };
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, j.ToString(Formatting.Indented));
			File.Move(tmp, FilePath, true);
		}
	}
}
