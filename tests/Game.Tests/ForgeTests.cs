using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdaTro;
using Xunit;

public class ForgeTests
{
	[Fact]
	public void TapsForgeAWeaponAndTheNextTapSellsItForGold()
	{
		Player.Commands player = World.Boot();

		Forge(player);

		// The first weapon of copper: its first one, or another common at the 35% unlock odds.
		Weapon weapon = GlobalManager.Instance.materialsInfo.materials[0].weapons.Single(w => w.unlocked);
		Assert.Equal(Weapon.Rarity.Common, weapon.rarity);
		Assert.Contains("Unlocker/Panel/Title: " + weapon.type + " Unlocked!", player.Texts());
		Assert.Contains("Game/HUD/HealthSlider/Text: 20", player.Texts());
		Assert.Equal(1, DataManager.Instance.WeaponsForged);
		Assert.Equal(1, DataManager.Instance.WeaponsUnlock);
		Assert.Equal(20, DataManager.Instance.Fame);

		Sell(player);
		player.Execute("wait 6");

		// The weapon's price times the phase-0 sell curve at level 1 (2.4 * 1.25).
		Assert.Equal(3f * weapon.priceMultiplier, GlobalManager.Instance.gold, 2);
		Assert.Contains("Game/HUD/Counters/Gold/Text: " + NumberFormat.AdjustNumber(GlobalManager.Instance.gold), player.Texts());
		Assert.Single(EngineHost.FindAll<MaterialController>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TapsFasterThanTheCooldownOrUnderABlockDoNothing()
	{
		Player.Commands player = World.Boot();

		player.Execute("click AnvilButton");
		player.Execute("click AnvilButton");	// a frame later, inside the 0.1 s cooldown
		Assert.Contains("Game/HUD/HealthSlider/Text: 2", player.Texts());

		Blocker.BlockSmash();
		player.Execute("wait 0.2");
		player.Execute("click AnvilButton");
		Assert.Contains("Game/HUD/HealthSlider/Text: 2", player.Texts());

		Blocker.RemoveBlockSmash();
		player.Execute("click AnvilButton");
		Assert.Contains("Game/HUD/HealthSlider/Text: 4", player.Texts());
	}

	[Fact]
	public void CriticalHitsPopInTheirOwnContainerAndExtasisAutoSmashesThenDrains()
	{
		Player.Commands player = World.AfterTutorial();

		// A tap's first draw is its critical roll (4.86% at level 1): under it with seed 14, over it with seed 1.
		Random.InitState(14);
		player.Execute("tap");
		Random.InitState(1);
		player.Execute("tap");

		// Damage 2 times the level-1 critical multiplier (1.5 * 1.05), rounded.
		Assert.Equal(new[] { "Game/HUD/DmgCritickTexts/TextContainer(Clone)/Text: 3" }, player.Texts().Where(t => t.Contains("/DmgCritickTexts/")));
		Assert.Equal(new[] { "Game/HUD/DmgTexts/TextContainer(Clone)/Text: 2" }, player.Texts().Where(t => t.Contains("/DmgTexts/")));

		BlackSmith blacksmith = GlobalManager.Instance.blacksmith;
		for (int i = 0; i < 80 && !blacksmith.inExtasis; i++)
			player.Execute("tap");
		Assert.True(blacksmith.inExtasis);

		int hits = 0;
		GameManager.Instance.OnSmash.AddListener(() => hits++);
		GameManager.Instance.OnSmashCritick.AddListener(() => hits++);
		player.Execute("wait 1");
		Assert.Equal(3, hits);

		player.Execute("wait 6");
		Assert.False(blacksmith.inExtasis);
		Assert.Equal(0, blacksmith.energy);
	}

	[Fact]
	public void WeaponsUnlockCommonThenRareThenLegendary()
	{
		Player.Commands player = World.AfterTutorial();
		StrongHammer();
		Material copper = GlobalManager.Instance.materialsInfo.materials[0];
		List<Weapon.Rarity> order = new List<Weapon.Rarity>();
		void ForgeAndSell()
		{
			List<Weapon> before = copper.weapons.Where(w => w.unlocked).ToList();
			Forge(player);
			order.AddRange(copper.weapons.Where(w => w.unlocked && !before.Contains(w)).Select(w => w.rarity));
			Sell(player);
		}

		ForgeAndSell();
		Assert.Equal(new[] { Weapon.Rarity.Common }, order);
		// Under materialsToFinalProbability weapons without an unlock (halved with two commons locked) a
		// common unlocks at 35%, from there at 70%: seed 2 rolls between the two, failing once, then passing.
		copper.weaponsWithoutUnlock = 1;
		Random.InitState(2);
		ForgeAndSell();
		Assert.Single(order);
		Random.InitState(2);
		ForgeAndSell();
		Assert.Equal(new[] { Weapon.Rarity.Common, Weapon.Rarity.Common }, order);

		for (int i = 0; i < 100 && order.Count < copper.weapons.Count; i++)
			ForgeAndSell();

		Assert.Equal(copper.weapons.Select(w => w.rarity).OrderBy(r => r), order);
		Assert.Equal(order.Count, DataManager.Instance.WeaponsUnlock);
	}

	[Fact]
	public void TheWarehouseStoresUpToItsCapacityAndSellsAllAtOnce()
	{
		Player.Commands player = World.AfterTutorial();
		// Seeded: no legendary, which the warehouse's list leaves out, among the ten.
		Random.InitState(1);
		StrongHammer();
		player.Execute("call GameManager.ChangeGameMode");
		Warehouse warehouse = GameManager.Instance.warehouse;
		Assert.True(warehouse.active);

		for (int i = 0; i < 30 && warehouse.GetTotalWeapons() < 10; i++)
		{
			Forge(player);
			Sell(player);
		}

		Assert.Equal(10, warehouse.GetTotalWeapons());
		Assert.Equal(0f, GlobalManager.Instance.gold);
		Assert.Equal(10, player.Texts().Where(t => t.StartsWith("Game/HUD/Warehouse/Content/WarehouseItem(Clone)/Count: ") && !t.EndsWith("???")).Sum(t => int.Parse(t.Substring(t.LastIndexOf(' ') + 1))));

		// Full: the next weapon is sold.
		Forge(player);
		Sell(player);
		player.Execute("wait 6");
		float sold = GlobalManager.Instance.gold;
		Assert.True(sold > 0);
		Assert.Equal(10, warehouse.GetTotalWeapons());

		float stored = warehouse.GetPotentialGold();
		player.Execute("call GameManager.SellPotentialWeapons");
		player.Execute("wait 7");
		Assert.Equal(sold + stored, GlobalManager.Instance.gold, 2);
		Assert.Equal(0, warehouse.GetTotalWeapons());
	}

	[Fact]
	public void AStrangeRockOpensTheGiftPopupAndPaysAfterTheVideo()
	{
		Player.Commands player = World.AfterTutorial();
		Random.InitState(97);

		player.Execute("tap");
		Assert.Single(EngineHost.FindAll<PiedraController>());
		player.Execute("wait 4");
		player.Execute("call PiedraController.Go");

		Assert.Contains("GiftCenter/GiftPanel/Title: Strange Gold Rock", player.Texts());
		Assert.Contains("GiftCenter/GiftPanel/YesButton: YES", player.Texts());

		player.Execute("click YesButton");
		player.Execute("wait 1");
		// 20 times the phase-0 sell value.
		Assert.Contains("GiftCenter/GiftPanel/Reward/Text: Reward: 60", player.Texts());

		player.Execute("click YesButton");
		player.Execute("wait 5");
		Assert.Equal(60f, GlobalManager.Instance.gold);
		Assert.DoesNotContain(player.Texts(), t => t.StartsWith("GiftCenter/GiftPanel/"));
		Assert.Empty(EngineHost.FindAll<PiedraController>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AfterARestartWeaponsSellOnTheirPhaseCurve()
	{
		string save = World.NewSaveFolder();
		World.Boot(save);
		TutorialManager.Instance.EndTutorial();
		GlobalManager.Instance.phase = GlobalManager.Instance.materialSelected = 1;
		EngineHost.Quit();

		Player.Commands player = World.Boot(save);
		player.Execute("click Day1");	// the daily reward opens on the second run
		player.Execute("call DailyReward.ClosePanel");
		Forge(player);
		Sell(player);
		player.Execute("wait 6");

		Weapon weapon = GlobalManager.Instance.materialsInfo.materials[1].weapons.Single(w => w.unlocked);
		// The phase-1 sell curve at level 1: 9.6 * 1.25.
		Assert.Equal(12f * weapon.priceMultiplier, GlobalManager.Instance.gold, 2);
	}

	// One hit heats any phase-0 material, as a hammer upgraded on the hammer screen does.
	static void StrongHammer()
	{
		BlackSmith blacksmith = GlobalManager.Instance.blacksmith;
		blacksmith.passives.First(p => p is HammerDamagePassive).lvl = 30;
		blacksmith.UpdatePassives();
	}

	static void Forge(Player.Commands player)
	{
		int forged = DataManager.Instance.WeaponsForged;
		for (int i = 0; i < 100 && DataManager.Instance.WeaponsForged == forged; i++)
			player.Execute("tap");
		Assert.True(DataManager.Instance.WeaponsForged > forged);
	}

	// Taps until the weapon on the anvil is gone (sold, or stored in the warehouse).
	static void Sell(Player.Commands player)
	{
		for (int i = 0; i < 10 && EngineHost.FindAll<WeaponController>().Count > 0; i++)
			player.Execute("tap");
		player.Execute("wait 0.2");
		Assert.Empty(EngineHost.FindAll<WeaponController>());
	}
}
