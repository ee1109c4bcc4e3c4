// Stand-in for UnityEngine.PlayerPrefs: kept in <Application.persistentDataPath>/PlayerPrefs.json, written on Save() and on quit.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	// File: { key: "s" }; the game stores strings only.
	public class PlayerPrefs
	{
		static Dictionary<string, string> s_Strings;

		internal static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			s_Strings = new Dictionary<string, string>();
			if (!File.Exists(FilePath))
				return;
			try
			{
				s_Strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? s_Strings;
			}
			catch (JsonException e)
			{
				Debug.LogError("PlayerPrefs: unreadable " + FilePath + ": " + e.Message);
			}
		}
		static Dictionary<string, string> Strings()
		{
			if (s_Strings == null)
				Reload();
			return s_Strings;
		}

		/// <summary>
		/// This stub stores strings only; Unity's int and float accessors and DeleteAll have no
		/// counterpart here.
		/// </summary>
		public static void SetString(string key, string value) { Strings()[key] = value ?? ""; }
		public static string GetString(string key) { return Strings().TryGetValue(key, out string v) ? v : ""; }
		public static bool HasKey(string key) { return Strings().ContainsKey(key); }
		public static void DeleteKey(string key) { Strings().Remove(key); }
		public static void Save()
		{
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonConvert.SerializeObject(Strings(), Formatting.Indented));
			File.Move(tmp, FilePath, true);
		}
	}
}
