using System.IO;
using UnityEngine;
using Xunit;

public class CloudTests
{
	[Fact]
	public void SavedGameComesBackFromTheCloudSlot()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		Progress(1, 1, 30f);
		OpenOptions(player);
		player.Execute("click Cloud/SaveButton");
		Assert.Contains(player.Texts(), t => t.EndsWith("Cloud/SaveButton/Text: Saved"));
		Assert.False(World.Find<OptionsController>().forceSaveButton.interactable);

		// Played on and saved here: the load must bring back the slot's values.
		Progress(1, 2, 70f);
		GlobalManager.Instance.blacksmith.passives[4].unlocked = true;
		GlobalManager.Instance.blacksmith.UpdatePassives();
		DataManager.SaveAllUserData();
		player.Execute("click Cloud/LoadButton");
		player.Execute("wait 3");

		Assert.Equal(1, GlobalManager.Instance.phase);
		Assert.Equal(30f, GlobalManager.Instance.gold);
		// The slot's servant works no hours: its work time passive was still locked.
		Assert.Equal(0, GlobalManager.Instance.blacksmith.workedTime);
		Assert.Contains(player.Texts(), t => t.EndsWith("Phase/PhaseText: 2"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BackUpPromptShowsTheSlotRestoresAndDeletesIt()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		Assert.Equal("No data.", Prompt(player));
		Assert.False(World.Find<BackUpController>().yesButton.interactable);

		Progress(3, 4, 10f);
		player.Execute("call OptionsController.SaveCloud");
		Progress(3, 6, 10f);
		DataManager.SaveAllUserData();
		Assert.Equal("Time Vortex: 2 - Phase: 5", Prompt(player));
		player.Execute("click BackUpPanel/YesButton");
		player.Execute("wait 3");
		Assert.Equal(4, GlobalManager.Instance.phase);
		Assert.Equal(3, GlobalManager.Instance.evolution.lvl);

		Prompt(player);
		player.Execute("click BackUpPanel/DeleteButton");
		Assert.Contains(player.Texts(), t => t.EndsWith("BackUpPanel/GameInfo: No data."));
		Assert.False(File.Exists(Slot()));

		// The options' delete panel stands in for the cloud buttons until answered.
		player.Execute("call OptionsController.SaveCloud");
		OpenOptions(player);
		player.Execute("click Cloud/DeleteButton");
		Assert.DoesNotContain(player.Texts(), t => t.Contains("Cloud/SaveButton"));
		player.Execute("click DeletePanel/YesButton");
		Assert.False(File.Exists(Slot()));
		Assert.Contains(player.Texts(), t => t.EndsWith("Cloud/SaveButton/Text: Save"));

		// Signed out, the slot can be neither read nor deleted.
		player.Execute("call OptionsController.SaveCloud");
		player.Execute("call GameCenterManager.LogOut");
		GPG_CloudSaveSystem.Instance.showUI();	// the picker's sign-in error closes it
		Assert.Equal("No data.", Prompt(player));
		player.Execute("click BackUpPanel/DeleteButton");
		Assert.True(File.Exists(Slot()));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RefusedFacebookLoginLeavesTheGameAsItWas()
	{
		Player.Commands player = World.Boot();
		FacebookManager facebook = FacebookManager.Instance;
		Assert.Equal(15, facebook.gemsReward);
		float gems = GlobalManager.Instance.gems;
		int initialised = 0;

		facebook.Init(() => initialised++);
		facebook.Init(() => initialised++);	// the SDK is up: the app is activated and the caller still hears back
		facebook.LogIn(result => { });
		facebook.GetFriends(users => { });
		facebook.GetRequests(found => { });
		facebook.SendGemsTo(new[] { new FacebookManager.FacebookUser { id = "1", name = "Friend" } });
		player.Execute("wait 1");

		Assert.Equal(2, initialised);
		Assert.True(facebook.isInitialized);
		Assert.False(facebook.isLogged);
		Assert.Equal(gems, GlobalManager.Instance.gems);
		Assert.Empty(EngineHost.Exceptions);
		EngineHost.Quit();
		Assert.Equal("{\"ids\":[]}", PlayerPrefs.GetString("FacebookManager+UserData"));
	}

	// Where a phase's missions and an evolve would leave the game.
	static void Progress(int lvl, int phase, float gold)
	{
		GlobalManager.Instance.evolution.lvl = lvl;
		GlobalManager.Instance.phase = phase;
		GlobalManager.Instance.RemoveGold(GlobalManager.Instance.gold);
		GlobalManager.Instance.AddHiddenGold(gold);
		GlobalManager.Instance.AddGold(gold);
	}

	static void OpenOptions(Player.Commands player)
	{
		player.Execute("wait 1");
		player.Execute("call ObjectDummyLoader.LoadSceneObject GamePanel");
		player.Execute("call ObjectDummyLoader.LoadSceneObject OptionsPanel");
	}

	// Opens the options' backup prompt and reads it.
	static string Prompt(Player.Commands player)
	{
		OpenOptions(player);
		player.Execute("click Cloud/BackUpButton");
		return World.Find<BackUpController>().gameInfoText.text;
	}

	static string Slot()
	{
		return Path.Combine(Application.persistentDataPath, "SavedGame.json");
	}
}
