// The start: does Unity's part (boot scene, scene loading, frame loop, input) and reads commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	public class Commands
	{
		public TextWriter Out = Console.Out;

		// Plays the boot scene (build index 0) until it has loaded the next scene, then one more second.
		public void Boot()
		{
			Scenes.Register();
			EngineHost.LoadScene(0);
			for (int i = 0; i < 30 * 60 && SceneManager.GetActiveScene().buildIndex == 0; i++)
				EngineHost.Step();
			EngineHost.Run(1f);
		}

		// Runs one command; false once the game is to end.
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					case "wait":
						EngineHost.Run(float.Parse(rest, CultureInfo.InvariantCulture));
						break;
					case "tap":
						for (int i = 0, n = rest == "" ? 1 : int.Parse(rest); i < n; i++)
						{
							EngineHost.Call(Find("GameManager", 0), "Smash", true);
							EngineHost.Run(0.2f);
						}
						break;
					case "click":
						Click(rest);
						break;
					case "call":
						CallMethod(rest);
						break;
					case "key":
						EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
						EngineHost.Step();
						break;
					case "touch":
						string[] t = rest.Split(' ');
						EngineHost.Touch(float.Parse(t[0], CultureInfo.InvariantCulture), float.Parse(t[1], CultureInfo.InvariantCulture), (TouchPhase)Enum.Parse(typeof(TouchPhase), t[2], true));
						EngineHost.Step();
						break;
					case "pause":
						EngineHost.Pause(true);
						EngineHost.Step();
						break;
					case "resume":
						EngineHost.Pause(false);
						EngineHost.Step();
						break;
					case "texts":
						foreach (string text in Texts(rest))
							Out.WriteLine(text);
						break;
					case "quit":
						return false;
					default:
						Out.WriteLine("Unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e)
			{
				Out.WriteLine("Error: " + e.Message);
			}
			return !EngineHost.QuitRequested;
		}

		// The active texts on screen, as "path: text", those containing the filter.
		public List<string> Texts(string filter = "")
		{
			List<string> lines = new List<string>();
			foreach (Component c in EngineHost.FindAll<Component>())
			{
				string text = c is TMP_Text tmp ? tmp.text : c is Text ui ? ui.text : null;
				if (!string.IsNullOrEmpty(text) && ((Behaviour)c).isActiveAndEnabled && Visible(c.transform) && (filter == "" || text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0))
					lines.Add(EngineHost.PathOf(c.gameObject) + ": " + text);
			}
			return lines;
		}

		// Hidden by a CanvasGroup at alpha 0 on the way up.
		static bool Visible(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.alpha <= 0f)
					return false;
			}
			return true;
		}

		// Presses an active, interactable Button found by object name or path: "<name>[<i>]" is the i-th active, visible match.
		void Click(string spec)
		{
			string name = Indexed(spec, out int index);
			Button button = EngineHost.FindAll<Button>().Where(b => b.gameObject.activeInHierarchy && Visible(b.transform) && (EngineHost.PathOf(b.gameObject) == name || EngineHost.PathOf(b.gameObject).EndsWith("/" + name))).ElementAtOrDefault(index);
			if (button == null || !button.interactable)
				throw new ArgumentException("No active button " + spec);
			button.onClick.Invoke();
			EngineHost.Step();
		}

		// "<Type>[<index>].<Method> [arg]": a public method of a live component or a loaded ScriptableObject.
		void CallMethod(string spec)
		{
			string[] parts = spec.Split(new[] { ' ' }, 2);
			int dot = parts[0].LastIndexOf('.');
			string type = Indexed(parts[0].Substring(0, dot), out int index);
			object result = EngineHost.Call(Find(type, index), parts[0].Substring(dot + 1), parts.Length > 1 ? parts[1] : null);
			if (result != null && !(result is System.Collections.IEnumerator))
				Out.WriteLine(result);
			EngineHost.Step();
		}

		// "<name>[<i>]" gives the name and i; a plain name is index 0.
		static string Indexed(string spec, out int index)
		{
			index = 0;
			int bracket = spec.LastIndexOf('[');
			if (bracket < 0 || !spec.EndsWith("]"))
				return spec;
			index = int.Parse(spec.Substring(bracket + 1, spec.Length - bracket - 2));
			return spec.Substring(0, bracket);
		}

		static object Find(string typeName, int index)
		{
			Type type = EngineHost.FindType(typeName);
			if (type == null)
				throw new ArgumentException("No type " + typeName);
			List<UnityEngine.Object> found = EngineHost.FindAll(type, true);
			if (index >= found.Count)
				throw new ArgumentException("No live " + typeName + "[" + index + "]");
			return found[index];
		}

		static void Main()
		{
			Commands player = new Commands();
			player.Boot();
			string line;
			while ((line = Console.ReadLine()) != null && player.Execute(line))
			{
			}
			EngineHost.Quit();
		}
	}
}
