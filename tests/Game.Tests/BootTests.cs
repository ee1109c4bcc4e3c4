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
		EngineHost.Quit();

		World.Boot(save);

		Assert.Equal(123, GlobalManager.Instance.gold);
		Assert.Equal(0, GlobalManager.Instance.phase);
	}
}
