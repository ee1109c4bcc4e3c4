using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as the player does, on a fresh engine with a save folder of the test's own.
public static class World
{
	public static string NewSaveFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	public static Player.Commands Boot(string saveFolder = null)
	{
		EngineHost.Reset();
		// A new run is a new process in Unity: the statics that hold the last run's objects go.
		DataManager.onSaveUserData = DataManager.onLoadUserData = DataManager.onLoadTitleData = null;
		NativeShare.onNativeShare = null;
		typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		while (Blocker.NumBlocks > 0)
			Blocker.RemoveBlockSmash();
		typeof(CoinSpawner).GetField("isStoneCreated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		EngineHost.PersistentDataPath = saveFolder ?? NewSaveFolder();
		Player.Commands player = new Player.Commands { Out = new StringWriter() };
		player.Boot();
		return player;
	}

	// A new game whose tutorial is over.
	public static Player.Commands AfterTutorial()
	{
		Player.Commands player = Boot();
		ValdaTro.TutorialManager.Instance.EndTutorial();
		return player;
	}

	// Gems as the collector counts them: the saved total and the shown one.
	public static void GiveGems(float gems)
	{
		GlobalManager.Instance.AddHiddenGems(gems);
		GlobalManager.Instance.AddGems(gems);
	}

	// An event's yearly date window as one day: today (open) or tomorrow (closed).
	public static void EventWindow(Discount window, bool open)
	{
		DateTime day = open ? DateTime.Today : DateTime.Today.AddDays(1);
		Discount.Date date = new Discount.Date { day = day.Day, month = day.Month, year = day.Year };
		foreach (string field in new[] { "start", "end" })
			typeof(Discount).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, date);
	}

	public static T Find<T>() where T : class
	{
		return EngineHost.FindAll<T>().Find(x => true);
	}
}
