/*
 * Boots the game through World.Boot, on a fresh or a given save folder, and checks its starting
 * state. A first run starts at zero gold and phase with the tutorial on. Gold saved on quit comes
 * back on the next boot. An older GameData string in PlayerPrefs loads while its unknown entries
 * are skipped.
 */
using UnityEngine;
using ValdaTro;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstRunStartsAtZeroWithTheTutorial()
	{
		Player.Commands player = World.Boot();

		Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(0, GlobalManager.Instance.gold);
		Assert.Equal(0, GlobalManager.Instance.phase);
		Assert.True(TutorialManager.Instance.isActive);
		Assert.Contains(player.Texts(), t => t.EndsWith("Welcome to your forge, blacksmith!"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void QuitSavesAndTheNextRunStartsFromTheSave()
	{
		string save = World.NewSaveFolder();
		World.Boot(save);
		GlobalManager.Instance.AddHiddenGold(123);
		// Quit writes the save before the second Boot reads the same folder back.
		EngineHost.Quit();

		World.Boot(save);

		Assert.Equal(123, GlobalManager.Instance.gold);
		Assert.Equal(0, GlobalManager.Instance.phase);
	}

	[Fact]
	public void AnOlderSaveComesOverWithItsTokensAndSkipsWhatTheGameNoLongerHas()
	{
		// The folder is also set as the persistent data path before PlayerPrefs is written, so the
		// boot reads this GameData.
		string save = EngineHost.PersistentDataPath = World.NewSaveFolder();
		// A material and a Bow the game never had, and a passive under a title no longer used.
		PlayerPrefs.SetString("GameData", "{\"tokens\":7,\"firstTime\":false,\"materials\":[{\"phase\":30,\"weaponData\":[]}],\"potions\":[]," +
			"\"specialMaterials\":[{\"phase\":-1,\"weaponData\":[{\"weaponType\":2,\"unlocked\":true}]}]," +
			"\"blacksmithPassives\":[{\"name\":\"Hammer Power\",\"level\":2},{\"name\":\"Hammer Damage\",\"unlocked\":true,\"level\":4}]}");
		PlayerPrefs.Save();

		World.Boot(save);

		Assert.Equal(7, GlobalManager.Instance.tokens);
		// Only the Hammer Damage entry's level 4 reaches the first passive; the Hammer Power entry
		// is passed over.
		Assert.Equal(4, GlobalManager.Instance.blacksmith.passives[0].lvl);
		Assert.Empty(EngineHost.Exceptions);
	}
}
