/*
 * Opens the hammer screen, HammerPanel, and drives its passive cards. It covers buying an upgrade
 * with gold, buy buttons enabled by the gold in hand, cards at their caps, and the evolve that
 * resets a run. Gold goes in as hidden gold and is then shown with CheckCoins, so the cards see
 * it. Panels are given a second of run time after loading before their cards are read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HammerTests
{
	[Fact]
	public void AnUpgradePaysItsCostAndTheNextTapsDealTheNewDamage()
	{
		Player.Commands player = World.Boot();
		Gold(10);

		player.Execute("call ObjectDummyLoader.LoadSceneObject HammerPanel");
		player.Execute("wait 1");
		player.Execute("click PassiveCard(Clone)/BuyButton");

		// Ten gold less the first hammer upgrade's 5.6 leaves 4.4.
		Assert.Equal(4.4f, GlobalManager.Instance.gold, 3);
		Assert.Contains("PassiveCard(Clone)/Level: Lvl 2", string.Join("\n", player.Texts()));
		player.Execute("call ObjectDummyLoader.LoadSceneObject GamePanel");
		player.Execute("wait 1");
		// After the upgrade a tap deals 3 in place of 2, and no hit text of 2 appears.
		player.Execute("tap 2");
		Assert.Contains(player.Texts(), t => t.Contains("/DmgTexts/") && t.EndsWith(": 3"));
		Assert.DoesNotContain(player.Texts(), t => t.Contains("/DmgTexts/") && t.EndsWith(": 2"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void WithoutGoldTheUpgradeIsRefusedAndABuyRefreshesEveryCardsButton()
	{
		Player.Commands player = OpenPanelAfterTutorial(30);
		// Costs: hammer 5.6, critical probability 28, critical multiplier 35.
		Assert.Equal(new[] { true, true, false }, Buttons(3));

		// With 30 gold the third card's cost of 35 is out of reach, so this click changes neither
		// the gold nor the level.
		player.Execute("click PassiveCard(Clone)/BuyButton[2]");
		Assert.Equal(30, GlobalManager.Instance.gold);
		Assert.Equal(1, GlobalManager.Instance.blacksmith.passives[2].lvl);

		player.Execute("click PassiveCard(Clone)/BuyButton[0]");
		// Paying 5.6 leaves 24.4, under the critical probability's 28, so that card's button turns
		// off as well.
		Assert.Equal(new[] { true, false, false }, Buttons(3));
	}

	[Fact]
	public void ServantAndWarehouseUpgradesCountBackOnTheGameScreen()
	{
		Player.Commands player = World.Boot();
		// Every passive is unlocked so the servant and warehouse cards, indices 4 and 5, can be
		// bought.
		foreach (Passive p in GlobalManager.Instance.blacksmith.passives)
			p.unlocked = true;
		Gold(100);
		Warehouse warehouse = GameManager.Instance.warehouse;
		// Ten stored swords fill the warehouse; CanAddWeapon turning true later shows that the
		// upgrade raised its capacity.
		for (int i = 0; i < 10; i++)
			warehouse.AddWeapon(Weapon.Type.Sword, 1);
		Assert.False(warehouse.CanAddWeapon());
		player.Execute("call ObjectDummyLoader.LoadSceneObject HammerPanel");
		player.Execute("wait 1");

		player.Execute("click PassiveCard(Clone)/BuyButton[4]");
		player.Execute("click PassiveCard(Clone)/BuyButton[5]");
		player.Execute("call ObjectDummyLoader.LoadSceneObject GamePanel");

		// One servant level gives 2.1 worked time once the game screen is back.
		Assert.Equal(2.1f, GlobalManager.Instance.blacksmith.workedTime, 3);
		Assert.True(warehouse.CanAddWeapon());
	}

	[Fact]
	public void CardsAtTheirCapShowMaxAndCannotBeBought()
	{
		World.Boot();
		Passive[] passives = GlobalManager.Instance.blacksmith.passives;
		foreach (Passive p in passives)
			p.unlocked = true;
		// At these levels the servant and warehouse cards read Max Phase and Max, while the card
		// before them stays at Lvl 1.
		passives[4].lvl = 11;
		passives[5].lvl = 18;
		OpenPanel(1000000);

		Assert.Equal(new[] { "Lvl 1", "Max Phase", "Max" }, new[] { 3, 4, 5 }.Select(i => Card(i).transform.Find("Level").GetComponent<TMPro.TextMeshProUGUI>().text));
		// Even with a million gold, only the uncapped card can be bought.
		Assert.Equal(new[] { true, false, false }, Buttons(6).Skip(3));
	}

	[Fact]
	public void EvolveResetsTheRunButKeepsGemsTicketsTokensAndSpecialMaterials()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		GameCenterManager.Instance.HideAlert();
		// Sets state that the evolve must either reset or keep: hidden gems, tickets and tokens,
		// gold, phase 4, a hammer level, a completed mission, a running potion and Ice's sell
		// level.
		GlobalManager g = GlobalManager.Instance;
		g.AddHiddenGems(7);
		g.AddHiddenTickets(3);
		g.AddHiddenTokens(4);
		Gold(1000);
		g.phase = 4;
		g.blacksmith.passives[0].lvl = 3;
		g.missionsInfo.completedMissions = 1;
		g.potions.list[1].remainingTime = 1;
		g.materialsInfo.specialMaterials[0].levelPassiveSell = 5;
		player.Execute("call ObjectDummyLoader.LoadSceneObject HammerPanel");
		player.Execute("wait 1");

		player.Execute("call EvolveController.ShowSecurityPanel");
		player.Execute("click AcceptButton");

		// Gold, phase, hammer level and missions reset, while the evolution level goes to 2.
		Assert.Equal(new float[] { 0, 0, 1, 2, 0 }, new float[] { g.gold, g.phase, g.blacksmith.passives[0].lvl, g.evolution.lvl, g.missionsInfo.completedMissions });
		Assert.Equal(new float[] { 7, 3, 4, 5 }, new float[] { g.gems, g.tickets, g.tokens, g.materialsInfo.specialMaterials[0].levelPassiveSell });
		// The running potion is refilled to its full duration.
		Assert.Equal(g.potions.list[1].duration, g.potions.list[1].remainingTime);
		// Default hammer damage is now 4, where a fresh game's tap deals 2.
		Assert.Equal(4, g.blacksmith.GetDefaultHammerDamage());
		// No panel is left open after evolving.
		Assert.Null(ObjectLoader.Instance.objectLoaded);
		Assert.Contains("Unlocker/Panel/Title: Journey Completed!", player.Texts());
		Assert.Contains("Unlocker/Panel/Reward: Reward: 50", player.Texts());
		Assert.True(GameCenterManager.Instance.alert.gameObject.activeSelf);

		player.Execute("call ObjectDummyLoader.LoadSceneObject HammerPanel");
		player.Execute("wait 1");
		// The reopened hammer screen shows one crown.
		Assert.Equal(1, GameObject.Find("Crowns").transform.childCount);
		Assert.Empty(EngineHost.Exceptions);
	}

	static Player.Commands OpenPanelAfterTutorial(float gold)
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		OpenPanel(gold);
		return player;
	}

	static void OpenPanel(float gold)
	{
		Gold(gold);
		ObjectLoader.Instance.LoadSceneObject("HammerPanel");
		// A second of run time lets the cards exist before Card or Buttons reads them.
		EngineHost.Run(1f);
	}

	// The shown gold follows the hidden one on CheckCoins.
	static void Gold(float amount)
	{
		GlobalManager.Instance.AddHiddenGold(amount);
		GlobalManager.Instance.CheckCoins();
	}

	static PassiveController Card(int i)
	{
		// Cards come in FindAll order, which the tests treat as passive order.
		return EngineHost.FindAll<PassiveController>()[i];
	}

	static bool[] Buttons(int count)
	{
		// Returns the interactable state of the first count cards' BuyButtons.
		return Enumerable.Range(0, count).Select(i => Card(i).transform.Find("BuyButton").GetComponent<Button>().interactable).ToArray();
	}
}
