/*
 * Tests that boot the game with World.Boot and drive it through player commands ("call", "click",
 * "wait"), then check shown texts, the achievement alert, achievement cards, gem totals and saved
 * data. AlertLit, Card and Completed read state that the game objects share: the GameCenterManager
 * alert, the AchievementController cards currently in the scene, and the achievements stored by
 * Social.Active. Several tests set DataManager counters or records directly before the command
 * under test, so that a threshold is reached or already recorded at a known count.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class AchievementTests
{
	const string Legendary = "YOUR_ACHIEVEMENT_ID_LEGENDARY_WEAPON_";
	const string Announced = "MissionsManager/MissionPopup/Text: New Achievement!";

	/// <summary>
	/// Reads activeSelf, the alert object's own flag, so an inactive parent does not make this
	/// false.
	/// </summary>
	static bool AlertLit()
	{
		return GameCenterManager.Instance.alert.gameObject.activeSelf;
	}

	// The achievement card whose title shows the text.
	static Transform Card(string title)
	{
		// Single throws when no card or more than one card shows the title, so a missing or
		// duplicated title fails the test at this point.
		return EngineHost.FindAll<AchievementController>().Select(c => c.transform).Single(t => t.Find("Title").GetComponent<TMPro.TextMeshProUGUI>().text == title);
	}

	/// <summary>
	/// Relies on LoadAchievements calling back before it returns; otherwise loaded stays null and
	/// Single throws.
	/// </summary>
	static bool Completed(string id)
	{
		IAchievement[] loaded = null;
		Social.Active.LoadAchievements(a => loaded = a);
		return loaded.Single(a => a.id == id).completed;
	}

	[Fact]
	public void ReachedThresholdIsAnnouncedAndItsRewardPaidOnce()
	{
		// Fixes the random sequence so that the run repeats the same way each time.
		Random.InitState(3);
		Player.Commands player = World.Boot();
		// Taken before the claim, so the later check can expect exactly the card's 5 points added
		// to it.
		float gems = GlobalManager.Instance.gems;
		player.Execute("call DataManager.AddLegendaryWeapon");
		Assert.Contains(Announced, player.Texts());
		Assert.True(AlertLit());

		player.Execute("click MissionPopup");	// the popup opens the panel on the achievements tab
		player.Execute("wait 1");
		Assert.Contains("ObjectLoader/GameCenterPanel(Clone)/Title: Achievements", player.Texts());
		Assert.False(AlertLit());
		Button reward = Card("Legend Forger").Find("RewardButton").GetComponent<Button>();
		Assert.Equal("5", reward.transform.Find("Points").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.True(reward.interactable);
		Assert.False(Card("Apprentice").Find("RewardButton").GetComponent<Button>().interactable);

		reward.onClick.Invoke();
		player.Execute("wait 3");
		Assert.Equal(gems + 5, GlobalManager.Instance.gems);
		Assert.True(DataManager.Instance.AchievementExist(Legendary + "1"));
		Assert.True(Completed(Legendary + "1"));
		Assert.False(reward.interactable);
		Assert.Same(reward.transform.parent, Card("Legend Collector"));	// the chain moves on to the next tier

		player.Execute("click GameCenterPanel(Clone)/CloseButton");
		player.Execute("wait 1");
		Assert.Null(ObjectLoader.Instance.objectLoaded);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AHiddenTierWithoutAPlatformRecordIsClaimedOnceAndTheChainMovesOn()
	{
		Player.Commands player = World.Boot();
		player.Execute("call GameCenterController.ShowAchievements");
		AchievementController card = Card("Legend Forger").GetComponent<AchievementController>();
		// The counter is set to 1 and the card is handed two hidden tiers with no platform record
		// (null), worth 500 and 1000 points; after one claim the button must show the second
		// tier's value, "10".
		DataManager.Instance.LegendaryWeapon = 1;
		card.SetAchieve(new[] { 1, 2 }.Select(i => new GameCenterController.AchievementInfo(new UnityEngine.SocialPlatforms.Impl.AchievementDescription { id = Legendary + i, title = "Tier " + i, hidden = true, points = 500 * i }, null)).ToList());
		Button reward = card.transform.Find("RewardButton").GetComponent<Button>();
		Assert.True(reward.interactable);

		reward.onClick.Invoke();
		Assert.Equal("10", reward.transform.Find("Points").GetComponent<TMPro.TextMeshProUGUI>().text);	// the second tier, not the first again
		Assert.False(reward.interactable);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FameBelowTheBoardsScoreIsRaisedToItOnTheRanksAndTheFriends()
	{
		// A folder of the test's own, so deleting its PlayerPrefs.json leaves the saves of other
		// tests untouched.
		string folder = World.NewSaveFolder();
		World.Boot(folder).Execute("call GameCenterManager.AddFameScore 120");
		// Posts the 120 to the board before the loop, so each fresh boot below has only 50 locally
		// while the board holds 120.
		GameCenterManager.Instance.PostScoreFameLeaderboard();
		foreach (string tab in new[] { "ShowRanks", "ShowFriends" })
		{
			// A new game on this device: the board keeps the 120 posted before.
			File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
			Player.Commands player = World.Boot(folder);
			player.Execute("call GameCenterManager.AddFameScore 50");
			player.Execute("call GameCenterController." + tab);
			// Each pass boots again from the deleted prefs, so both tabs are checked separately
			// for raising the local 50 to the board's 120.
			Assert.Equal(120, DataManager.Instance.Fame);
		}
	}

	[Fact]
	public void RanksAndFriendsShowThePostedFameAndAnUnreachablePlatformIsReported()
	{
		Player.Commands player = World.Boot();
		player.Execute("call GameCenterManager.AddFameScore 120");
		player.Execute("call GameCenterController.ShowPanel");	// opens on the ranking tab, which posts the fame
		Assert.Contains("GameCenterManager/GameCenterPanel/Ranking/Content/LeaderboardEntry(Clone)/Value: 120", player.Texts());
		Assert.Contains("GameCenterManager/GameCenterPanel/Ranking/Content/LeaderboardEntry(Clone)/UserName: Player", player.Texts());
		player.Execute("click GameCenterPanel/Tabs/Friends");
		Assert.Contains("GameCenterManager/GameCenterPanel/Friends/Content/LeaderboardEntry(Clone)/Value: 120", player.Texts());
		player.Execute("call GameCenterController.HidePanel");

		// The reachability is shared by all tests; the finally block restores it so that later
		// tests see a network again.
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		try
		{
			player.Execute("call GameCenterController.ShowPanel");
			Assert.Contains("GameCenterManager/GameCenterPanel/AlertText: Unable to connect to Google Play Games", player.Texts());
			player.Execute("call DataManager.AddLegendaryWeapon");
			// With the platform unreachable, reaching a new achievement must not light the alert.
			Assert.False(AlertLit());
		}
		finally
		{
			EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void RecordedThresholdIsNotAnnouncedAgainAndTheTopTierIsReachable()
	{
		Player.Commands player = World.Boot();
		// Starts at 13 with tiers 1 and 2 already recorded: the first add (14) must not announce
		// again, and the second add (15) reaches the unrecorded third tier.
		DataManager.Instance.LegendaryWeapon = 13;
		DataManager.Instance.AddNewAchievement(Legendary + "1");
		DataManager.Instance.AddNewAchievement(Legendary + "2");

		player.Execute("call DataManager.AddLegendaryWeapon");
		Assert.False(AlertLit());
		Assert.DoesNotContain(Announced, player.Texts());

		player.Execute("call DataManager.AddLegendaryWeapon");	// 15: the third tier
		Assert.True(AlertLit());
		Assert.Contains(Announced, player.Texts());
		player.Execute("call GameCenterManager.HideAlert");
		Assert.False(AlertLit());
	}

	[Fact]
	public void ASharedScreenshotCountsTowardTheShareAchievement()
	{
		Player.Commands player = World.Boot();

		player.Execute("call NativeShare.Share");
		player.Execute("wait 2");

		// The share goes through the NativeShare path, and the wait gives the game time to count
		// it and to light the alert.
		Assert.Equal(1, DataManager.Instance.SharesDone);
		Assert.True(AlertLit());
	}

	[Fact]
	public void IconsHandedOverAfterTheSceneReloadsAreStillDestroyed()
	{
		Player.Commands player = World.Boot();
		player.Execute("call ObjectDummyLoader.LoadSceneObject OptionsPanel");
		player.Execute("wait 1");
		// Garbage handed over before ResetGame reloads the scene, so that the manager has already
		// been in use when the reload happens.
		GarbageManager.AddGarbage(new Texture2D(1, 1));
		player.Execute("call OptionsController.ResetGame");
		player.Execute("wait 3");

		Texture2D icon = new Texture2D(1, 1);
		GarbageManager.AddGarbage(icon);
		player.Execute("wait 0.1");
		// Relies on == null being true for a destroyed Object, as in Unity, so this checks that
		// the icon handed over after the reload was destroyed within the wait.
		Assert.True(icon == null);
	}
}
