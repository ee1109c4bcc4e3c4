/*
 * Drives the materials screen, MaterialsPanel. It covers upgrading a material's sell level for
 * gold, or for tokens on the special material, and unlocking a weapon with gems. Choosing a
 * material closes the screen and puts its model on the anvil. Date windows open the event material
 * and the winter skins. Screen strips the panel's path from player.Texts so assertions read
 * panel-relative paths, and Prices narrows these to the price rows. Windows are forced through
 * World.EventWindow or by writing Discount's private start, end and checkYear fields with
 * reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MaterialsTests
{
	[Fact]
	public void UpgradePaysGoldRaisesPricesAndChosenMaterialIsForged()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		// Phase 0 done before the screen was ever opened, so its entries appear one by one; Bronze is selected and forged.
		GlobalManager.Instance.phase = GlobalManager.Instance.materialSelected = 1;
		player.Execute("call GameManager.CreateNewMaterial");
		Materials materials = GlobalManager.Instance.materialsInfo;
		// One copper weapon is unlocked so its price row shows; 20 gold covers the first upgrade
		// at 12.8 but not the second at 20.48.
		materials.materials[0].weapons[0].unlocked = true;
		GlobalManager.Instance.AddGold(20);
		Open(player);

		Assert.Contains(Screen(player), t => t == "Info/MaterialName: Bronze");
		Assert.Equal(new[] { "Copper", "Bronze", "???", "???" }, Screen(player).Where(t => t.StartsWith("Materials/")).Select(t => t.Split(": ")[1]));
		// Each list scrolls its own container: one 250-wide entry before the selected one.
		Transform lists = World.Find<MaterialsManager>().transform.Find("Materials");
		Assert.Equal(355 - 270, lists.Find("Standard").localPosition.x);
		Assert.Equal(355 - 270, lists.Find("Special").localPosition.x);

		// The first standard entry is copper, so its info and prices replace Bronze's.
		player.Execute("click Materials/Standard/MaterialItem(Clone)");
		player.Execute("wait 1");
		Assert.Contains(Screen(player), t => t == "Info/MaterialName: Copper");
		Assert.Contains(Screen(player), t => t == "Info/BuyButton/Cost: 12.8");
		// Only the unlocked sword has prices; each of the four locked rows shows just a ??? title.
		Assert.Equal(new[] { "Title: Sword", "CurrentPrice: 3", "FuturePrice: 4", "Title: ???", "Title: ???", "Title: ???", "Title: ???" }, Prices(player));

		player.Execute("call MaterialsManager.UpgradeMaterialSellPassive");
		player.Execute("wait 1");
		Assert.Equal(2, materials.materials[0].levelPassiveSell);
		// 12.8 paid from 20 leaves 7.2; the next cost, 20.48, is 1.6 times 12.8, and the sword's
		// prices each rise by one.
		Assert.Equal(20 - 12.8f, GlobalManager.Instance.gold, 3);
		Assert.Contains(Screen(player), t => t == "Info/SellLevel: Level: 2");
		Assert.Contains(Screen(player), t => t == "Info/BuyButton/Cost: 20.48");
		Assert.Equal(new[] { "Title: Sword", "CurrentPrice: 4", "FuturePrice: 5" }, Prices(player).Take(3));

		// Without the gold for the next level nothing changes.
		player.Execute("call MaterialsManager.UpgradeMaterialSellPassive");
		Assert.Equal(2, materials.materials[0].levelPassiveSell);
		Assert.Equal(20 - 12.8f, GlobalManager.Instance.gold, 3);

		// The top level counts for the MATERIAL achievement and ends the upgrades.
		materials.materials[0].levelPassiveSell = 9;
		GlobalManager.Instance.AddGold(1000);
		player.Execute("call MaterialsManager.UpgradeMaterialSellPassive");
		player.Execute("call MaterialsManager.UpgradeMaterialSellPassive");
		Assert.Equal(10, materials.materials[0].levelPassiveSell);
		// Reaching the top level counts once for MaterialMaxLvl, and the cost reads Maxed.
		Assert.Equal(1, DataManager.Instance.MaterialMaxLvl);
		Assert.Contains(Screen(player), t => t == "Info/BuyButton/Cost: Maxed");

		// ChooseMaterial selects the shown copper, closes the screen and puts Copper(Clone) on the
		// anvil.
		player.Execute("call MaterialsManager.ChooseMaterial");
		player.Execute("wait 1");
		Assert.Equal(0, GlobalManager.Instance.materialSelected);
		Assert.Null(World.Find<MaterialsManager>());
		Assert.Equal("Copper(Clone)", World.Find<MaterialController>().name);
	}

	[Fact]
	public void UnlockWithGemsOpensTheFirstLockedNonLegendaryWeapon()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		Material copper = GlobalManager.Instance.materialsInfo.materials[0];
		// With copper's first four weapons unlocked, the fifth, a Spear, is the next non-legendary
		// weapon.
		for (int i = 0; i < 4; i++)
			copper.weapons[i].unlocked = true;
		Open(player);
		Assert.Contains(Screen(player), t => t == "Info/UnlockWeaponButton/Text: 50");

		// Without gems the 50-gem unlock is refused.
		player.Execute("call MaterialsManager.UnlockNewWeapon");
		Assert.False(copper.weapons[4].unlocked);

		GlobalManager.Instance.AddGems(55);
		player.Execute("call MaterialsManager.UnlockNewWeapon");
		player.Execute("wait 1");
		Assert.True(copper.weapons[4].unlocked);
		Assert.False(copper.weapons[5].unlocked);
		// 55 gems less the 50 paid leaves 5.
		Assert.Equal(5, GlobalManager.Instance.gems);
		Assert.Contains(player.Texts(), t => t == "Unlocker/Panel/Title: Spear Unlocked");
		// Only the legendary is left, which gems cannot unlock.
		Assert.DoesNotContain(Screen(player), t => t.StartsWith("Info/UnlockWeaponButton"));
	}

	[Fact]
	public void SpecialTabIsRefusedBeforePhaseFourThenChoosesTheEventMaterial()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		Open(player);
		player.Execute("click Tabs/Special");
		Assert.Contains(player.Texts(), t => t.EndsWith("Alert/Panel/Text: Event will unlock after phase 4 \"Iron\" is completed."));
		Assert.DoesNotContain(Screen(player), t => t.StartsWith("Materials/Special/"));

		player.Execute("call ObjectDummyLoader.LoadSceneObject GamePanel");
		// Phase 4 passes the phase rule, 30 tokens pay the 25-token upgrade, and the event window
		// is forced open.
		GlobalManager.Instance.phase = GlobalManager.Instance.materialSelected = 4;
		GlobalManager.Instance.AddTokens(30);
		World.EventWindow(GlobalManager.Instance.materialsInfo.specialMaterials[0].dateLimits, true);
		Open(player);
		player.Execute("click Tabs/Special");
		player.Execute("wait 1");
		Assert.Equal(new[] { "Materials/Special/MaterialItem(Clone)/Name: Ice" }, Screen(player).Where(t => t.StartsWith("Materials/")));
		Assert.Contains(Screen(player), t => t == "Info/MaterialName: Ice");
		Assert.Contains(Screen(player), t => t == "Info/BuyButton/Cost: 25");

		player.Execute("call MaterialsManager.UpgradeMaterialSellPassive");
		SpecialMaterial ice = GlobalManager.Instance.materialsInfo.specialMaterials[0];
		Assert.Equal(2, ice.levelPassiveSell);
		// 30 tokens less the 25 paid leaves 5.
		Assert.Equal(5, GlobalManager.Instance.tokens);
		player.Execute("call MaterialsManager.ChooseMaterial");
		player.Execute("wait 1");
		// Choosing Ice sets materialSelected to -1 and marks Ice as unlocked.
		Assert.Equal(-1, GlobalManager.Instance.materialSelected);
		Assert.True(ice.specialUnlocked);
		Assert.Equal("Ice(Clone)", World.Find<MaterialController>().name);
	}

	[Fact]
	public void OutsideItsDatesTheEventIsRefusedAndTheWinterSkinsSellForGemsOnly()
	{
		Player.Commands player = World.AfterTutorial();
		GlobalManager.Instance.phase = GlobalManager.Instance.materialSelected = 4;
		SkinController skins = GlobalManager.Instance.skinController;
		// The event and both winter skin windows are forced closed, so all three fall outside
		// their dates.
		World.EventWindow(GlobalManager.Instance.materialsInfo.specialMaterials[0].dateLimits, false);
		World.EventWindow(System.Array.Find(skins.GetBackgroundSkins(), s => s.name == "Winter").discount, false);
		World.EventWindow(System.Array.Find(skins.GetValaSkins(), s => s.name == "Winter Vala").discount, false);
		Open(player);
		player.Execute("click Tabs/Special");
		player.Execute("wait 1");

		Assert.Contains(Screen(player), t => t.StartsWith("Info/EventMessage: This event will only be available from:\n"));
		player.Execute("click ChooseButton");
		// Choose is refused outside the dates, and the selection stays on phase 4's material.
		Assert.Equal(4, GlobalManager.Instance.materialSelected);

		player.Execute("call ObjectDummyLoader.LoadSceneObject ShopPanel");
		player.Execute("wait 1");
		// Each winter card shows only its first gem button and price, with no second gem button,
		// token price or discount.
		foreach ((string name, string gems) in new[] { ("Winter Vala Skin", "80"), ("Winter Background", "120") })
		{
			Transform card = EngineHost.FindAll<TMPro.TextMeshProUGUI>(true).Find(t => t.text == name).transform.parent;
			Assert.Equal(new[] { true, false, false, false }, new[] { "BuyGemButton1", "BuyGemButton2", "BuyTokenButton", "Discount" }.Select(c => card.Find(c).gameObject.activeSelf));
			Assert.Equal(gems, card.Find("BuyGemButton1/Price").GetComponent<TMPro.TextMeshProUGUI>().text);
		}
	}

	[Fact]
	public void WindowsAcrossTheNewYearAreOpenBetweenTheirDates()
	{
		Player.Commands player = World.AfterTutorial();
		GlobalManager.Instance.phase = GlobalManager.Instance.materialSelected = 4;
		// The year ignored, from the 1st of next month to the last day of this one: across the new year from January to November.
		System.DateTime today = System.DateTime.Today, next = today.AddMonths(1);
		Discount window = GlobalManager.Instance.materialsInfo.specialMaterials[0].dateLimits;
		// start, end and checkYear are private, so they are set by reflection; in month m, start
		// is day 1 of m+1 and end is m's last day, which wraps across the new year.
		typeof(Discount).GetField("start", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, new Discount.Date { day = 1, month = next.Month, year = next.Year });
		typeof(Discount).GetField("end", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, new Discount.Date { day = System.DateTime.DaysInMonth(today.Year, today.Month), month = today.Month, year = today.Year });
		Open(player);
		player.Execute("click Tabs/Special");
		player.Execute("wait 1");
		player.Execute("click ChooseButton");
		// Choose succeeds inside that wrapped window.
		Assert.Equal(-1, GlobalManager.Instance.materialSelected);
		Assert.True(GlobalManager.Instance.materialsInfo.specialMaterials[0].specialUnlocked);

		// The year checked, from a year ago tomorrow to a year ahead yesterday: open, though today's day is short of the
		// start's and past the end's (but on a month's first or last day).
		typeof(Discount).GetField("checkYear", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, true);
		foreach ((string field, System.DateTime day) in new[] { ("start", today.AddYears(-1).AddDays(1)), ("end", today.AddYears(1).AddDays(-1)) })
			typeof(Discount).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, new Discount.Date { day = day.Day, month = day.Month, year = day.Year });
		// HasDiscount is read directly on the window, with no screen involved.
		Assert.True(window.HasDiscount);
	}

	static void Open(Player.Commands player)
	{
		player.Execute("call ObjectDummyLoader.LoadSceneObject MaterialsPanel");
		// Two seconds let the screen's entries appear before Screen reads them.
		player.Execute("wait 2");
	}

	// The materials screen's texts, their paths taken from the panel.
	static string[] Screen(Player.Commands player)
	{
		// The panel's path as it appears under the object loader.
		const string panel = "ObjectLoader/MaterialsPanel(Clone)/";
		return player.Texts().Where(t => t.StartsWith(panel)).Select(t => t.Substring(panel.Length)).ToArray();
	}

	static string[] Prices(Player.Commands player)
	{
		// Keeps each WeaponPrice(Clone) row and strips it to its Title, CurrentPrice or
		// FuturePrice line.
		return Screen(player).Where(t => t.StartsWith("Info/Prices/")).Select(t => t.Substring("Info/Prices/WeaponPrice(Clone)/".Length)).ToArray();
	}
}
