/*
 * Tests the shop: gem purchases of skins and tickets, packs bought through the purchasing module,
 * video rewards and the Twitter reward. OpenShop resets purchases to unpaid, seeds Random, boots
 * on an optional save folder, grants gems through World.GiveGems and loads the ShopPanel the way
 * the game's buttons do. Click asserts that each click found its target and that no "Error" was
 * printed. Tests reach cards by object path or title text and read hidden_gems as the saved total.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
	// Opens the shop as the game's buttons do, on a fresh run or on the given save.
	static Player.Commands OpenShop(string save = null, float gems = 0)
	{
		// Purchases stay unpaid unless a test sets this flag to true before buying.
		StandardPurchasingModule.PayNextPurchase = false;
		Random.InitState(14);
		Player.Commands player = World.Boot(save);
		World.GiveGems(gems);
		player.Execute("call ObjectDummyLoader.LoadSceneObject ShopPanel");
		// The wait lets the panel finish loading before any click.
		player.Execute("wait 1");
		return player;
	}

	static void Click(Player.Commands player, string button)
	{
		// Execute reports whether the click found its target, so a wrong path fails here.
		Assert.True(player.Execute("click " + button));
		Assert.DoesNotContain("Error", player.Out.ToString());
	}

	[Fact]
	public void BuyingASkinPaysEquipsItAndSurvivesANewRun()
	{
		string save = World.NewSaveFolder();
		Player.Commands player = OpenShop(save, 100);
		player.Execute("call ShopController.ShowPanel Skins");

		// Classic is owned, so the first gem button on the Talkor tab is the Knight's.
		Click(player, "Talkor/SkinCard(Clone)/BuyGemButton1");

		SkinController skins = GlobalManager.Instance.skinController;
		// 100 − 40 means the Knight cost 60 gems.
		Assert.Equal(40, GlobalManager.Instance.hidden_gems);
		Assert.True(skins.isThisPlayerSkinEquiped("Knight"));
		Assert.Contains(player.Texts(), t => t.EndsWith("Talkor/SkinCard(Clone)/SelectText: Equiped"));
		Assert.Contains(player.Texts(), t => t.EndsWith("Talkor/SkinCard(Clone)/SelectButton/Text: Select"));
		// Quitting and booting again on the same save checks that the purchase and the equip were
		// saved.
		EngineHost.Quit();

		player = OpenShop(save);
		skins = GlobalManager.Instance.skinController;
		Assert.True(skins.isThisPlayerSkinEquiped("Knight"));
		Assert.True(System.Array.Find(skins.GetTalkorSkins(), s => s.name == "Knight").bougth);
		player.Execute("call ShopController.ShowPanel Skins");
		// The select button on that path equips Classic again, so an owned skin can be swapped
		// back.
		Click(player, "Talkor/SkinCard(Clone)/SelectButton");
		Assert.True(skins.isThisPlayerSkinEquiped("Classic"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void WithoutTheGemsASkinOrTicketsChangeNothing()
	{
		// Ninety-nine gems are too few: the asserts after show that neither the Night skin nor the
		// tickets take anything.
		Player.Commands player = OpenShop(null, 99);
		player.Execute("call ShopController.ShowPanel Skins");
		player.Execute("call ShopController.ShowPanelSkins Backgrounds");
		SkinController skins = GlobalManager.Instance.skinController;
		BackgroundSkin night = System.Array.Find(skins.GetBackgroundSkins(), s => s.name == "Night");

		// The purchase is called directly rather than through a card click.
		ShopController.Instance.BuySkin(night, ShopController.MoneyType.Gems);
		player.Execute("call ShopController.ShowPanel Gems");
		Click(player, "Ticket/BuyButton");
		player.Execute("wait 3");

		Assert.Equal(99, GlobalManager.Instance.hidden_gems);
		Assert.Equal(0, GlobalManager.Instance.tickets);
		Assert.False(night.bougth);
		Assert.True(skins.isThisBackgroundSkinEquiped("Classic"));

		// 99 + 201 = 300 gems pay for both and leave exactly 0. They give 5 tickets, and the Night
		// background switches the music.
		World.GiveGems(201);
		ShopController.Instance.BuySkin(night, ShopController.MoneyType.Gems);
		Click(player, "Ticket/BuyButton");
		player.Execute("wait 3");

		Assert.Equal(0, GlobalManager.Instance.hidden_gems);
		Assert.Equal(5, GlobalManager.Instance.tickets);
		Assert.True(skins.isThisBackgroundSkinEquiped("Night"));
		Assert.Equal("MusicNight", AudioManager.Instance.currentMusic);
	}

	[Fact]
	public void AnUnpaidPackGrantsNothingAndAPaidOneGrantsItsGemsAndFlags()
	{
		Player.Commands player = OpenShop();

		// While the purchase is unpaid, the pack grants no gems and sets no flags.
		Click(player, "MythicPack/BuyButton");
		player.Execute("wait 2");

		Assert.Equal(0, GlobalManager.Instance.hidden_gems);
		Assert.False(DataManager.Instance.ProVersion || DataManager.Instance.MythicPack || DataManager.Instance.StarterPackGotten());

		StandardPurchasingModule.PayNextPurchase = true;
		Click(player, "MythicPack/BuyButton");
		player.Execute("wait 2");

		// A paid Mythic pack gives 37500 gems and sets the pro and Mythic flags in both managers,
		// but not the starter pack.
		Assert.Equal(37500, GlobalManager.Instance.hidden_gems);
		Assert.True(DataManager.Instance.ProVersion && GlobalManager.Instance.proVersion);
		Assert.True(DataManager.Instance.MythicPack && GlobalManager.Instance.mythicPack);
		Assert.False(DataManager.Instance.StarterPackGotten());
		// A pro pack takes the video tile away.
		Assert.DoesNotContain(player.Texts(), t => t.Contains("Watch Video"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void VideosPayFiveGemsTenTimesADay()
	{
		Player.Commands player = OpenShop();

		Click(player, "Video/BuyButton");

		// One video pays 5 gems and leaves 9.
		Assert.Equal(5, GlobalManager.Instance.hidden_gems);
		Assert.Contains(player.Texts(), t => t.EndsWith("Video/Info: Watch Video\n9 remaining"));

		// Eleven clicks in all pay only ten times: 10 × 5 = 50 gems, and the last click pays
		// nothing.
		for (int i = 0; i < 10; i++)
			Click(player, "Video/BuyButton");

		Assert.Equal(50, GlobalManager.Instance.hidden_gems);
		Assert.Equal(0, DataManager.Instance.VideosRemaining);
		Assert.Contains(player.Texts(), t => t.EndsWith("Video/Info: Watch Video\n0 remaining"));

		// The last one watched late in the old year: the new year's days bring them back.
		DataManager.Instance.gameData.vT = new System.DateTime(System.DateTime.Today.Year - 1, 12, 31, 23, 0, 0).ToString();
		// The remaining count is worked out from vT, so a last view in the old year restores all
		// ten.
		Assert.Equal(10, DataManager.Instance.VideosRemaining);
	}

	[Fact]
	public void TwitterPaysOnceAndRemovesItsTile()
	{
		Player.Commands player = OpenShop(null, 50);
		// The Knight card is found by its title text. At 50 gems its 60-gem button is disabled.
		UnityEngine.UI.Button knight = EngineHost.FindAll<TMPro.TextMeshProUGUI>(true).Find(t => t.text == "Knight Skin").transform.parent.Find("BuyGemButton1").GetComponent<UnityEngine.UI.Button>();
		Assert.False(knight.interactable);

		Click(player, "FollowTwiter/BuyButton");
		player.Execute("wait 2");

		// 50 + 25 = 75 gems lets the Knight's button be pressed.
		Assert.True(knight.interactable);
		Assert.Equal(75, GlobalManager.Instance.hidden_gems);
		Assert.True(DataManager.Instance.FollowedOnTwitter);
		Assert.DoesNotContain(player.Texts(), t => t.Contains("Twitter"));
	}
}
