/*
 * Tests the offline-earnings servant panel and the daily reward panel by booting the game from
 * edited copies of one saved first run. Return builds that first run once, then for each call
 * deserializes it, sets cT to now minus the time away, applies the caller's edit, writes it to
 * PlayerPrefs with a fresh save folder and boots with a fixed seed. Daily builds on Return by
 * setting the last claim time and the count of claimed streak days. Shown and Glows read which
 * objects under ServantManager are active, and the tests drive the panels with player commands.
 */
using System;
using UnityEngine;
using ValdaTro;
using Xunit;

public class ServantTests
{
	/// <summary>
	/// JSON of the first run's save, shared by every test in the class; null until Return first
	/// runs.
	/// </summary>
	static string s_FirstRun;

	// Starts again from a first run (tutorial done, servant passives unlocked, played once for the class) whose
	// save has the close time set that long ago and whatever else the test edits.
	static Player.Commands Return(TimeSpan away, Action<GameDataC> edit = null)
	{
		// Only the first call boots and plays the first run. Later calls reuse the string, and
		// each call deserializes a new GameDataC, so one test's edits never reach another.
		if (s_FirstRun == null)
		{
			Player.Commands first = World.Boot();
			first.Execute("call TutorialManager.EndTutorial");
			// Every later run starts with these two unlocked. GoldPerSecond reads passive 3, and
			// the cap test multiplies by passive 4's value together with the gold rate and 3600.
			GlobalManager.Instance.blacksmith.passives[3].unlocked = GlobalManager.Instance.blacksmith.passives[4].unlocked = true;
			EngineHost.Quit();
			// Read after Quit, so the string is whatever the run left in PlayerPrefs under
			// GameDataC.
			s_FirstRun = PlayerPrefs.GetString("GameDataC");
		}

		GameDataC data = JsonUtility.FromJson<GameDataC>(s_FirstRun);
		// The time away is measured back from now, and the result is stored as text in cT.
		data.cT = DateTime.Now.Subtract(away).ToString();
		edit?.Invoke(data);
		// The same new folder goes to the engine and to Boot, so each return has a save folder of
		// its own.
		string save = EngineHost.PersistentDataPath = World.NewSaveFolder();
		PlayerPrefs.SetString("GameDataC", JsonUtility.ToJson(data));
		PlayerPrefs.Save();

		// A fixed seed makes the random draws at startup repeat from test to test.
		UnityEngine.Random.InitState(15);
		return World.Boot(save);
	}

	static bool Shown(string panel)
	{
		return ServantManager.Instance.transform.Find(panel).gameObject.activeSelf;
	}

	static float GoldPerSecond()
	{
		return GlobalManager.Instance.blacksmith.passives[3].Value();
	}

	[Fact]
	public void ServantPaysTheGoldEarnedWhileAwayThenTheDailyRewardOpens()
	{
		// At the saved phase's rate: 1.2 gold/s at phase 1.
		Player.Commands player = Return(TimeSpan.FromHours(1), d => d.phase = 1);

		float earned = GoldPerSecond() * 3600;
		// This is compared to one decimal place: 1.2 gold/s × 3600 s = 4320.
		Assert.Equal(4320, earned, 1);
		Assert.Contains("ServantManager/ServantPanel/GoldMessage: " + NumberFormat.AdjustNumber(earned), player.Texts());
		Assert.False(Shown("DailyReward"));

		// Gold is paid only on accept. The wait lets the payout land before gold is read.
		player.Execute("click AcceptButton");
		player.Execute("wait 1");

		Assert.Equal(earned, GlobalManager.Instance.gold);
		Assert.False(Shown("ServantPanel"));
		// The daily reward opens once the servant panel has closed.
		Assert.Contains("ServantManager/DailyReward/Days/Day1/Text: Day 1", player.Texts());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void GoldIsCappedAtTheWorkTimeAndDoubledByTheAdOrTheProVersion()
	{
		// Ten hours away is past the cap. The cap is passive 4's value × the gold rate × 3600.
		Player.Commands player = Return(TimeSpan.FromHours(10));
		float capped = GlobalManager.Instance.blacksmith.passives[4].Value() * GoldPerSecond() * 3600;
		// Watching the ad before accepting doubles the gold and pays no gems.
		player.Execute("call ServantManager.WatchAdServantInfo");
		player.Execute("click AcceptButton");
		player.Execute("wait 2");
		Assert.Equal(2 * capped, GlobalManager.Instance.gold);
		Assert.Equal(0, GlobalManager.Instance.gems);

		// Three hours away still pays the same doubled cap, so the cap is at most three hours.
		// With the pro version, the ad button is hidden and 7 gems come on top.
		player = Return(TimeSpan.FromHours(3), d => d.shopData.pv = true);
		Assert.False(ServantManager.Instance.transform.Find("ServantPanel/WatchAdButton").gameObject.activeSelf);
		Assert.Contains("ServantManager/ServantPanel/GemsMessage: 7", player.Texts());
		player.Execute("click AcceptButton");
		player.Execute("wait 2");
		Assert.Equal(2 * capped, GlobalManager.Instance.gold);
		Assert.Equal(7, GlobalManager.Instance.gems);
	}

	[Fact]
	public void NothingIsEarnedUnderFiveMinutesOrDuringTheTutorial()
	{
		// Four minutes is under the threshold, so only the daily reward opens.
		Player.Commands player = Return(TimeSpan.FromMinutes(4));
		Assert.False(Shown("ServantPanel"));
		Assert.True(Shown("DailyReward"));
		// Unity's resume at launch, with no pause before it, counts no time away.
		player.Execute("resume");
		Assert.False(Shown("ServantPanel"));

		// With tP set to 0, neither panel opens and no gold is paid, even after an hour away.
		Return(TimeSpan.FromHours(1), d => d.tP = 0);
		Assert.False(Shown("ServantPanel"));
		Assert.False(Shown("DailyReward"));
		Assert.Equal(0, GlobalManager.Instance.gold);
	}

	// The daily reward after a last claim that long ago, with that many days of the streak claimed.
	static Player.Commands Daily(double hoursSinceClaim, int claimed)
	{
		// No time away keeps the servant panel closed, which leaves the daily reward on its own.
		return Return(TimeSpan.Zero, d =>
		{
			d.dailyReward.t = DateTime.Now.AddHours(-hoursSinceClaim).ToString();
			// Only the length matters here: that many default entries count as days already
			// claimed.
			d.dailyReward.rs = new DailyReward.RewardType[claimed];
		});
	}

	static bool Glows(int day)
	{
		return ServantManager.Instance.transform.Find("DailyReward/Days/Day" + day + "/Frame/Resplandor").gameObject.activeSelf;
	}

	[Fact]
	public void TodaysButtonPaysOnceAndOnlyThenThePanelCloses()
	{
		// Twenty-five hours after the second claim, day 3 is the one that glows.
		Player.Commands player = Daily(25, 2);
		Assert.True(Shown("DailyReward") && Glows(3) && !Glows(1));

		// Closing the panel before today's reward is claimed leaves it open.
		player.Execute("call DailyReward.ClosePanel");
		Assert.True(Shown("DailyReward"));

		// A double click still pays once. There is a single Reward text, and it equals gems plus
		// tickets.
		player.Execute("click Day3");
		player.Execute("click Day3");
		player.Execute("wait 2");
		string paid = Assert.Single(player.Texts(), t => t.Contains("Reward: "));
		Assert.EndsWith("Reward: " + (GlobalManager.Instance.gems + GlobalManager.Instance.tickets), paid);
		Assert.Equal(3, DataManager.Instance.GetDailyRewards().Length);
		Assert.False(Glows(3));

		player.Execute("call DailyReward.ClosePanel");
		Assert.False(Shown("DailyReward"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DayAndStreakRules()
	{
		// Twenty-three hours after a claim, nothing is due, so the panel stays hidden.
		Daily(23, 2);
		Assert.False(Shown("DailyReward"));

		// Forty-nine hours breaks the streak, so day 1 glows instead of day 4.
		Daily(49, 3);
		Assert.True(Glows(1) && !Glows(4));

		// Claiming day 7 after six claimed days pays the larger reward and empties the saved
		// streak.
		Player.Commands player = Daily(25, 6);
		Assert.True(Glows(7));
		player.Execute("click Day7");
		player.Execute("wait 2");
		Assert.True(GlobalManager.Instance.gems >= 35 && GlobalManager.Instance.tickets >= 3);
		Assert.Empty(DataManager.Instance.GetDailyRewards());
	}
}
