/*
 * Tests the tutorial on a fresh save: the phase sequence driven by Next clicks and anvil taps, the
 * menu buttons it locks and unlocks, the checkpoint a restart resumes from, and a Next press that
 * cannot advance. The helpers find buttons by name and match shown texts by their ending.
 * TapUntilPhase taps until tutorialPhase reaches a target, and Next asserts that NextButton is
 * interactable before each click. Random is seeded before booting so that taps forge and sell the
 * same way every run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValdaTro;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// These stay disabled while the tutorial runs and all open once it ends.
	/// </summary>
	static readonly string[] MenuButtons = { "HammerButton", "MaterialsButton", "PotionsButton", "MissionsButton", "GalleryButton", "ShopButton" };

	static Button ButtonNamed(string name)
	{
		// First throws if no button has that name, so a missing button fails the test.
		return EngineHost.FindAll<Button>().First(b => b.name == name);
	}

	static bool Shows(Player.Commands player, string text)
	{
		// Texts lines end in ": " followed by the shown text, so this matches the whole text.
		return player.Texts().Any(t => t.EndsWith(": " + text));
	}

	// Taps the anvil until the tutorial reaches the phase (forging and selling fire its events).
	static void TapUntilPhase(Player.Commands player, int phase)
	{
		// The 300-tap cap makes a stalled phase fail at the assert instead of looping forever.
		for (int i = 0; i < 300 && TutorialManager.Instance.tutorialPhase < phase; i++)
			player.Execute("tap");
		Assert.Equal(phase, TutorialManager.Instance.tutorialPhase);
	}

	static void Next(Player.Commands player, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Assert.True(ButtonNamed("NextButton").interactable);
			player.Execute("click NextButton");
		}
	}

	[Fact]
	public void WalkingTheFirstLoopEndsTheTutorialAndUnlocksTheGame()
	{
		Random.InitState(8);
		string save = World.NewSaveFolder();
		Player.Commands player = World.Boot(save);
		Assert.True(Shows(player, "Welcome to your forge, blacksmith!"));
		Assert.All(MenuButtons, b => Assert.False(ButtonNamed(b).interactable));

		Next(player, 3);	// two texts, then the forge phase's text hides
		Assert.Equal(1, TutorialManager.Instance.tutorialPhase);
		TapUntilPhase(player, 4);	// forge, sell, sell again

		Assert.True(ButtonNamed("HammerButton").interactable);
		// At phase 4, only the hammer is open; the shop stays locked.
		Assert.False(ButtonNamed("ShopButton").interactable);
		Assert.True(Shows(player, "Hammer Damage"));
		Passive hammer = GlobalManager.Instance.blacksmith.passives[0];
		// Taps until the gold covers the hammer's next level, at most 100 times, then buys it to
		// reach phase 5.
		for (int i = 0; i < 100 && GlobalManager.Instance.gold < hammer.GetPassiveCost(hammer.lvl); i++)
			player.Execute("tap");
		player.Execute("click BuyButton");
		Assert.Equal(5, TutorialManager.Instance.tutorialPhase);

		Next(player, 2);
		Assert.Equal(6, TutorialManager.Instance.tutorialPhase);
		Assert.True(Shows(player, "Tutorial Potion"));
		// Waits up to 10 s, in 0.5 s steps, for the 5 gems the potion costs.
		for (int i = 0; i < 20 && GlobalManager.Instance.gems < 5; i++)
			player.Execute("wait 0.5");	// the phase's gems fly to the counter
		player.Execute("click BuyButton");
		Assert.Equal(7, TutorialManager.Instance.tutorialPhase);
		// In the potion's rage a critical (its 10% chance) deals the rage's damage (3 times 2), not 0.
		for (int i = 0; i < 40 && !player.Texts().Any(t => t.Contains("/DmgCritickTexts/")); i++)
			player.Execute("tap");
		Assert.Contains("Game/HUD/DmgCritickTexts/TextContainer(Clone)/Text: 6", player.Texts());

		Next(player, 2);
		// The tutorial offers exactly one mission, and clicking its card moves to phase 9.
		Assert.Single(GlobalManager.Instance.currentMissions);
		player.Execute("click MissionCard(Clone)");
		Assert.Equal(9, TutorialManager.Instance.tutorialPhase);
		Next(player, 2);

		Assert.True(TutorialManager.Instance.isFinished);
		Assert.False(TutorialManager.Instance.isActive);
		Assert.DoesNotContain(player.Texts(), t => t.Contains("/TutorialPanel/"));
		// Ending the tutorial unlocks every passive whose name starts with Critical.
		Assert.All(GlobalManager.Instance.blacksmith.passives.Where(p => p.name.StartsWith("Critical")), p => Assert.True(p.unlocked));
		Assert.NotNull(Object.FindObjectOfType<NotificationsManager>());
		Assert.True(Shows(player, "New Achievement!"));
		Assert.Empty(EngineHost.Exceptions);

		// The finished game, now and on every later start, has its menu and warehouse open.
		for (int run = 0; run < 2; run++)
		{
			Assert.All(MenuButtons, b => Assert.True(ButtonNamed(b).interactable));
			Assert.Equal(1f, GameManager.Instance.warehouse.GetComponent<CanvasGroup>().alpha);
			EngineHost.Quit();
			player = World.Boot(save);
			Assert.True(TutorialManager.Instance.isFinished);
		}
	}

	[Fact]
	public void RestartResumesAtTheLastCheckpoint()
	{
		// The same seed as the first test makes the taps forge and sell identically.
		Random.InitState(8);
		string save = World.NewSaveFolder();
		Player.Commands player = World.Boot(save);
		Next(player, 3);
		TapUntilPhase(player, 3);	// past the checkpoint of the first sale, before the second
		EngineHost.Quit();

		player = World.Boot(save);

		Assert.True(TutorialManager.Instance.isActive);
		// The save resumes at the checkpoint, phase 2, not at the phase reached, and the menu
		// stays locked.
		Assert.Equal(2, TutorialManager.Instance.tutorialPhase);
		Assert.True(Shows(player, "A weapon! Tap again to sell it to the merchant."));
		Assert.All(MenuButtons, b => Assert.False(ButtonNamed(b).interactable));
		TapUntilPhase(player, 3);
	}

	[Fact]
	public void NextOnAnEventPhaseWithOneTextThatCannotHideDoesNothing()
	{
		Player.Commands player = World.Boot();
		Tutorial tutorial = Resources.Load<Tutorial>("Data/Tutorial");
		// Edits the loaded Tutorial asset after boot so that phase 1 cannot hide its text.
		tutorial.phases[1].canHideText = false;
		// Two clicks reach phase 1, which shows its only text.
		Next(player, 2);

		// This third press has no interactable check because the button is expected to be
		// disabled.
		player.Execute("click NextButton");

		Assert.Equal(1, TutorialManager.Instance.tutorialPhase);
		Assert.False(ButtonNamed("NextButton").interactable);
		Assert.True(Shows(player, "Tap the anvil until the material is hot enough to forge."));
	}
}
