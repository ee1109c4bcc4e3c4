/*
 * Buys potions from the PotionsPanel and checks their effects on the blacksmith's rage state, hit
 * rate, critical odds, weapon sale price and weapon spawns, along with which potions are listed
 * and can be bought. Card is the text-path prefix of a potion card in the panel.
 * OpenPanelAfterTutorial ends the tutorial, shortens every potion, unlocks some, gives gems and
 * opens the panel. Rows are then found by their Name text, and Buy asserts that gems were spent.
 * Odds and Forged reseed Unity's Random so that their rolls repeat.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class PotionTests
{
	const string Card = "ObjectLoader/PotionsPanel(Clone)/Scroll/Content/PotionCard(Clone)/";

	[Fact]
	public void ATutorialPotionBoughtWithGemsRagesWhileItsTimerCountsDownThenRecharges()
	{
		Player.Commands player = World.Boot();
		World.GiveGems(12);
		player.Execute("call ObjectDummyLoader.LoadSceneObject PotionsPanel");
		player.Execute("wait 1");
		// Before the tutorial ends, only the tutorial potion is listed.
		Assert.Equal(new[] { "Tutorial Potion" }, EngineHost.FindAll<PotionController>().Select(Name));
		Assert.Contains(Card + "Duration: Duration: 10secs", player.Texts());
		int ended = 0;
		// Counts how many times OnPotionEnded fires.
		GameManager.Instance.OnPotionEnded.AddListener(() => ended++);

		// "[0]" targets the first PotionController found.
		player.Execute("call PotionController[0].BuyPotion");

		BlackSmith blacksmith = GlobalManager.Instance.blacksmith;
		Potion potion = GlobalManager.Instance.potions.list[0];
		// 12 gems go down to 7, so this potion costs 5, which matches the price the card shows
		// again later.
		Assert.Equal(7, GlobalManager.Instance.gems);
		Assert.True(potion.isActive);
		Assert.True(blacksmith.inExtasis);
		// Rage starts with full energy, and the energy stays full while the timer runs from 10
		// down to 6.
		Assert.Equal(blacksmith.maxEnergy, blacksmith.energy);
		Assert.Contains("Game/HUD/Potions/GamePotion(Clone)/Time: 10", player.Texts());
		player.Execute("wait 4");
		Assert.Contains("Game/HUD/Potions/GamePotion(Clone)/Time: 6", player.Texts());
		Assert.Equal(blacksmith.maxEnergy, blacksmith.energy);

		// The Blocker freezes the countdown.
		Blocker.BlockSmash();
		player.Execute("wait 3");
		Assert.Contains("Game/HUD/Potions/GamePotion(Clone)/Time: 6", player.Texts());
		Blocker.RemoveBlockSmash();

		// 6.5 s covers the 6 seconds left on the timer.
		player.Execute("wait 6.5");
		Assert.Equal(1, ended);
		Assert.False(potion.isActive);
		// Once the potion ends, remainingTime is reset to its full duration so it can be bought
		// again.
		Assert.Equal(potion.duration, potion.remainingTime);
		Assert.Empty(blacksmith.potionsToDrink.list);
		Assert.DoesNotContain(player.Texts(), t => t.Contains("GamePotion"));
		Assert.Contains(Card + "BuyButton/Price: 5", player.Texts());
		// The bar drains again and the extasis ends.
		Assert.Equal(20, blacksmith.energyLossExtasisPerSecond);
		player.Execute("wait 6");
		Assert.False(blacksmith.inExtasis);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SuperRageDoublesTheRageHitsUntilItEnds()
	{
		Player.Commands player = OpenPanelAfterTutorial(100);
		BlackSmith blacksmith = GlobalManager.Instance.blacksmith;

		Buy("Super Rage Potion");
		Assert.True(blacksmith.inExtasis);
		// An upgrade recomputes the stats while it lasts: doubled once only, twice Rage's 3 hits a second.
		blacksmith.UpdatePassives();
		int hits = 0;
		// Both normal and critical smashes are counted as hits.
		GameManager.Instance.OnSmash.AddListener(() => hits++);
		GameManager.Instance.OnSmashCritick.AddListener(() => hits++);
		player.Execute("wait 1");
		Assert.Equal(6, hits);
		// After 4 s the 3 s potion has ended, and the rate is back to Rage's 3.
		player.Execute("wait 3");
		Assert.Equal(3, blacksmith.extasisHPS);
		Assert.Equal(20, blacksmith.energyLossExtasisPerSecond);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CriticalAndSellEarningsPotionsRaiseTheOddsAndThePriceWhileActive()
	{
		Player.Commands player = OpenPanelAfterTutorial(100);
		BlackSmith blacksmith = GlobalManager.Instance.blacksmith;
		// The critical passive is found by type, and price is the gold value of copper's first
		// weapon.
		Passive critical = blacksmith.passives.First(p => p is CriticalProbabilityPassive);
		blacksmith.UpdatePassives();
		Materials materials = GlobalManager.Instance.materialsInfo;
		Material copper = materials.materials[0];
		System.Func<float> price = () => materials.GetGoldWeaponValue(copper, copper.weapons[0]);
		float sale = price();
		// This is the baseline: the odds the passive gives without a potion.
		Odds(blacksmith, critical.Value());

		Buy("Critical Potion");
		Buy("Sell Earnings Potion");

		// The potion adds 25 percentage points on top of the passive's value.
		Odds(blacksmith, critical.Value() + 25);
		// An upgrade while it lasts: the passive's new value is the base.
		critical.lvl = 30;
		blacksmith.UpdatePassives();
		Odds(blacksmith, critical.Value() + 25);
		// The sell potion doubles the sale price while it lasts.
		Assert.Equal(2 * sale, price());
		// Not in warehouse mode.
		player.Execute("call GameManager.ChangeGameMode");
		// ChangeGameMode is called twice so the test ends back in the normal mode.
		Assert.Equal(sale, price());
		player.Execute("call GameManager.ChangeGameMode");

		player.Execute("wait 4");
		// After 4 s both 3 s potions have ended, and odds and price are back to their base values.
		Odds(blacksmith, critical.Value());
		Assert.Equal(sale, price());
	}

	[Fact]
	public void WeaponPotionsLetTheirRarityAlwaysPassTheSpawnRoll()
	{
		Player.Commands player = OpenPanelAfterTutorial(100, duration: 8);
		Material copper = GlobalManager.Instance.materialsInfo.materials[0];
		// Every non-legendary copper weapon is unlocked and the material marked completed, so the
		// spawn rolls can pick any rarity.
		foreach (Weapon w in copper.weapons.Where(w => w.rarity != Weapon.Rarity.Legendary))
			w.unlocked = true;
		copper.isCompleted = true;
		// One hit heats a material.
		GlobalManager.Instance.blacksmith.passives[0].lvl = 30;
		GlobalManager.Instance.blacksmith.UpdatePassives();
		// With the shipped odds (commons 70%, rares 40%), seed 5 draws a Sword and a Spear that fail their rolls before an Axe.
		Assert.Equal("Copper_Axe", Forged(player, 5));
		Buy("Rare Weapons");
		// With Rare Weapons active, the Spear drawn second by the same seed is forged.
		Assert.Equal("Copper_Spear", Forged(player, 5));
		// This potion lasts 8 s here, so the wait lets it end before Common Weapons is bought.
		player.Execute("wait 8");

		Buy("Common Weapons");
		Assert.Equal("Copper_Sword", Forged(player, 5));
		Assert.True(GameManager.Instance.IsPotionActive("Common Weapons"));
	}

	[Fact]
	public void ExcludedPairsAreRefusedWhileOneIsActive()
	{
		Player.Commands player = OpenPanelAfterTutorial(100);
		// No rare weapon unlocked yet: neither weapon potion can be bought.
		Assert.False(Interactable("Rare Weapons"));
		Assert.False(Interactable("Common Weapons"));
		// Unlocking a single rare weapon is enough to make Common Weapons buyable.
		GlobalManager.Instance.materialsInfo.materials[0].weapons.First(w => w.rarity == Weapon.Rarity.Rare).unlocked = true;
		PotionsManager.Instance.UpdateUI();
		Assert.True(Interactable("Common Weapons"));

		Buy("Rare Weapons");
		Buy("Rage Potion");
		// Rare Weapons rules out Common Weapons and Rage rules out Super Rage, while Critical
		// stays buyable.
		Assert.False(Interactable("Common Weapons"));
		Assert.False(Interactable("Super Rage Potion"));
		Assert.True(Interactable("Critical Potion"));

		// After 4 s the 3 s potions have ended and their partners can be bought again.
		player.Execute("wait 4");
		Assert.True(Interactable("Super Rage Potion"));
		Buy("Super Rage Potion");
		Assert.False(Interactable("Rage Potion"));
		player.Execute("wait 4");
		Assert.True(Interactable("Common Weapons"));
		Assert.True(Interactable("Rage Potion"));
	}

	[Fact]
	public void WithoutEnoughGemsABuyChangesNothingAndPotionsUnlockOneByOne()
	{
		// With 9 gems and nothing unlocked, Rage is the only listed potion and its button is
		// disabled.
		Player.Commands player = OpenPanelAfterTutorial(9, unlocked: 0);
		Assert.Equal(new[] { "Rage Potion" }, EngineHost.FindAll<PotionController>().Select(Name));
		Assert.False(Interactable("Rage Potion"));

		// BuyPotion is called directly, skipping the disabled button, to check that the gem check
		// inside it refuses the buy.
		Row("Rage Potion").BuyPotion();

		Assert.Equal(9, GlobalManager.Instance.gems);
		// The potion at index 1 stays inactive.
		Assert.False(GlobalManager.Instance.potions.list[1].isActive);
		Assert.False(GlobalManager.Instance.blacksmith.inExtasis);
		Assert.DoesNotContain(player.Texts(), t => t.Contains("GamePotion"));

		player.Execute("call GameManager.UnlockNextPotion");
		player.Execute("call GameManager.UnlockNextPotion");
		// Loading GamePanel and then PotionsPanel rebuilds the potion list with the new unlocks.
		player.Execute("call ObjectDummyLoader.LoadSceneObject GamePanel");
		player.Execute("call ObjectDummyLoader.LoadSceneObject PotionsPanel");
		player.Execute("wait 1");
		Assert.Equal(new[] { "Rage Potion", "Common Weapons", "Rare Weapons" }, EngineHost.FindAll<PotionController>().Select(Name));
	}

	// Every potion lasting the given seconds, to keep the runs short.
	static Player.Commands OpenPanelAfterTutorial(float gems, int unlocked = 5, float duration = 3)
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		// Duration and remaining time are both set so that each potion starts and recharges at the
		// shortened length.
		foreach (Potion p in GlobalManager.Instance.potions.list)
			p.duration = p.remainingTime = duration;
		for (int i = 0; i < unlocked; i++)
			player.Execute("call GameManager.UnlockNextPotion");
		World.GiveGems(gems);
		player.Execute("call ObjectDummyLoader.LoadSceneObject PotionsPanel");
		player.Execute("wait 2");
		return player;
	}

	static string Name(PotionController row)
	{
		return row.transform.Find("Name").GetComponent<TextMeshProUGUI>().text;
	}

	static PotionController Row(string name)
	{
		return EngineHost.FindAll<PotionController>().Single(r => Name(r) == name);
	}

	static bool Interactable(string name)
	{
		return Row(name).transform.Find("BuyButton").GetComponent<UnityEngine.UI.Button>().interactable;
	}

	static void Buy(string name)
	{
		float gems = GlobalManager.Instance.gems;
		Row(name).BuyPotion();
		// The message names the potion that failed to be bought.
		Assert.True(GlobalManager.Instance.gems < gems, name + " was not bought");
	}

	// The share of critical hits in 1000 rolls, within 5 points of the percent.
	static void Odds(BlackSmith blacksmith, float percent)
	{
		// The same seed gives the same 1000 rolls for both the base call and the boosted call.
		Random.InitState(5);
		float damage = 0;
		int crits = Enumerable.Range(0, 1000).Count(i => blacksmith.GetHammerDamage(ref damage));
		// Multiplying by 10 turns the percent into an expected count out of 1000. For example, 25
		// percent allows between 200 and 300 crits.
		Assert.InRange(crits, percent * 10 - 50, percent * 10 + 50);
	}

	// Forges and sells one weapon, each tap drawing from the same seed; the forged weapon's name.
	static string Forged(Player.Commands player, int seed)
	{
		int forged = DataManager.Instance.WeaponsForged;
		// Reseeding before every tap makes each tap draw the same numbers, and the loop stops once
		// WeaponsForged rises, with at most 100 taps.
		for (int i = 0; i < 100 && DataManager.Instance.WeaponsForged == forged; i++)
		{
			Random.InitState(seed);
			player.Execute("tap");
		}
		// Single asserts that exactly one weapon is on screen. The name has "(Clone)" removed.
		string spawned = EngineHost.FindAll<WeaponController>().Single().name.Replace("(Clone)", "");
		// Up to 10 more taps sell the weapon, so the next call starts with none on screen.
		for (int i = 0; i < 10 && EngineHost.FindAll<WeaponController>().Count > 0; i++)
			player.Execute("tap");
		return spawned;
	}
}
