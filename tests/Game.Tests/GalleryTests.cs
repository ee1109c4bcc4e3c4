/*
 * Drives the weapon gallery, the CollectionPanel loaded through ObjectDummyLoader, and checks what
 * its tiles show. Backgrounds follow rarity, and weapon images stay black while locked. Material
 * buttons reach two phases ahead, the weapon info view covers the list, and opening clears the
 * gallery alert. Tests set unlock states directly through Unlock and reload the panel with
 * OpenGallery so the grid is rebuilt from them. The two-second waits let the tiles appear before
 * Tiles and Image read them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValdaTro;
using Xunit;

public class GalleryTests
{
	/// <summary>
	/// Path prefix of the gallery's lines in player.Texts, used to pick them out and to strip them.
	/// </summary>
	const string Panel = "ObjectLoader/CollectionPanel(Clone)/";

	[Fact]
	public void TheGalleryOpenedThroughObjectLoaderShowsTheForgedWeaponAndClearsItsAlert()
	{
		Player.Commands player = World.AfterTutorial();
		// Seed 3 with up to 40 taps forges the first weapon; Single then needs exactly one copper
		// weapon unlocked.
		Random.InitState(3);
		for (int i = 0; i < 40 && DataManager.Instance.WeaponsForged == 0; i++)
			player.Execute("tap");
		Weapon forged = Copper().weapons.Single(w => w.unlocked);
		Assert.True(GlobalManager.Instance.GalleryAlert());

		player.Execute("call ObjectDummyLoader.LoadSceneObject CollectionPanel");
		player.Execute("wait 2");

		// The materials up to phase 0 + 2, the locked ones unnamed.
		Assert.Equal(new[] { "Copper", "???", "???" }, player.Texts().Where(t => t.StartsWith(Panel + "Content/Materials/Standard/")).Select(t => t.Substring(t.LastIndexOf(": ") + 2)));
		// Copper's commons then rares on their rarity backgrounds, the locked ones black; no legendary yet.
		List<CollectionWeaponController> tiles = Tiles();
		Assert.Equal(new[] { "r_Common", "r_Common", "r_Common", "r_Rare", "r_Rare" }, tiles.Select(t => Image(t, "Background").sprite.name));
		// Tiles follow copper's weapon list, so the first five weapons pair with the five tiles
		// and only the forged one is white.
		Assert.Equal(Copper().weapons.Take(5).Select(w => w == forged ? Color.white : Color.black), tiles.Select(t => Image(t, "Weapon").color));
		Assert.False(GlobalManager.Instance.GalleryAlert());

		// The forged weapon's index in copper's list picks its tile, since the tiles keep the
		// list's order.
		CollectionWeaponController tile = tiles[Copper().weapons.IndexOf(forged)];
		tile.GetComponent<Button>().onClick.Invoke();
		Assert.Contains(Panel + "WeaponInfo/Name: " + forged.name, player.Texts());
		Assert.Equal("r_Common", GameObject.Find("WeaponInfo/Background").GetComponent<Image>().sprite.name);
		// The info icon shows the same sprite as the tile that opened it.
		Assert.Equal(Image(tile, "Weapon").sprite, GameObject.Find("WeaponInfo/Icon").GetComponent<Image>().sprite);
		// The list is hidden behind the info.
		Assert.DoesNotContain(player.Texts(), t => t.StartsWith(Panel + "Content/"));

		// Hiding the info brings the list and its tabs back.
		player.Execute("call CollectionManager.HideWeaponInfo");
		Assert.DoesNotContain(player.Texts(), t => t.Contains("WeaponInfo"));
		Assert.Contains(Panel + "Content/Tabs/Standard/Text: Standard", player.Texts());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheLegendaryShowsOnceThreeCommonsAndTwoRaresAreUnlockedAndAnotherMaterialRebuildsTheGrid()
	{
		Player.Commands player = World.AfterTutorial();
		// Phase 1 names Bronze among the materials; copper's two commons keep its legendary
		// hidden, while Bronze's three commons and two rares show it.
		GlobalManager.Instance.phase = 1;
		Unlock(Copper(), 2, 2);
		Unlock(GlobalManager.Instance.materialsInfo.materials[1], 3, 2);

		OpenGallery(player);
		// Opening lands on copper, the first material, with its five tiles.
		Assert.Equal(5, Tiles().Count);

		// Bronze's button: its grid replaces copper's, with the locked legendary as a "?".
		GameObject bronze = GameObject.Find("Materials/Standard").transform.GetChild(1).gameObject;
		Assert.Equal("Bronze", bronze.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		bronze.GetComponent<Button>().onClick.Invoke();
		player.Execute("wait 2");
		List<CollectionWeaponController> tiles = Tiles();
		Assert.Equal(new[] { "Bronze_Sword", "Bronze_Axe", "Bronze_Dagger", "Bronze_Mace", "Bronze_Spear", "interrogacion" }, tiles.Select(t => Image(t, "Weapon").sprite.name));
		Assert.Equal("r_Legendary", Image(tiles[5], "Background").sprite.name);

		// Two rares are not enough without the third common.
		Unlock(Copper(), 3, 1);
		// With three commons and one rare the grid still has five tiles; with the second rare it
		// gains the sixth.
		OpenGallery(player);
		Assert.Equal(5, Tiles().Count);
		Unlock(Copper(), 3, 2);
		OpenGallery(player);
		Assert.Equal(6, Tiles().Count);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnotherMaterialChosenWhileTheGridStillAppearsReplacesItWhole()
	{
		Player.Commands player = World.AfterTutorial();
		GlobalManager.Instance.phase = 1;
		Unlock(GlobalManager.Instance.materialsInfo.materials[1], 2, 2);

		// Copper's tiles are new, so they still appear one by one when Bronze's button is pressed.
		player.Execute("call ObjectDummyLoader.LoadSceneObject CollectionPanel");
		// GetChild(1) is the second material button, Bronze, pressed while copper's tiles are
		// still appearing.
		GameObject.Find("Materials/Standard").transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
		player.Execute("wait 2");
		// Only Bronze's five tiles remain; none of copper's are left in the grid.
		Assert.Equal(new[] { "Bronze_Sword", "Bronze_Axe", "Bronze_Dagger", "Bronze_Mace", "Bronze_Spear" }, Tiles().Select(t => Image(t, "Weapon").sprite.name));
	}

	[Fact]
	public void TheSpecialTabIsRefusedBeforePhaseFourAndEvolutionTwo()
	{
		Player.Commands player = World.AfterTutorial();
		// Phase 3 is one short of the phase rule, and the evolution level is still below 2.
		GlobalManager.Instance.phase = 3;
		OpenGallery(player);

		player.Execute("call CollectionManager.ShowPanel Special");
		Assert.Contains(player.Texts(), t => t.EndsWith(": Event will unlock after phase 4 \"Iron\" is completed."));
		Assert.True(GameObject.Find("Materials/Standard").activeSelf);
		// GameObject.Find returns only active objects, so null means the special list was never
		// shown.
		Assert.Null(GameObject.Find("Materials/Special"));

		// Evolution level 2 opens the tab even at phase 3.
		GlobalManager.Instance.evolution.lvl = 2;
		player.Execute("call CollectionManager.ShowPanel Special");
		player.Execute("wait 2");
		Assert.Null(GameObject.Find("Materials/Standard"));
		Assert.Equal("Ice_Sword", Image(Tiles()[0], "Weapon").sprite.name);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ShowWeaponOpensTheGalleryOnTheWeaponOnTheAnvilAndDoesNothingWithoutOne()
	{
		Player.Commands player = World.AfterTutorial();
		player.Execute("call GameManager.ShowWeapon");
		player.Execute("wait 1");
		// With nothing on the anvil, ShowWeapon loads no panel at all.
		Assert.Null(ObjectLoader.Instance.objectLoaded);

		Random.InitState(3);
		for (int i = 0; i < 40 && DataManager.Instance.WeaponsForged == 0; i++)
			player.Execute("tap");
		player.Execute("call GameManager.ShowWeapon");
		player.Execute("wait 1");
		Assert.Contains(Panel + "WeaponInfo/Name: " + Copper().weapons.Single(w => w.unlocked).name, player.Texts());
	}

	static Material Copper()
	{
		return GlobalManager.Instance.materialsInfo.materials[0];
	}

	// Unlocks the first commons and rares of the material, locks the others.
	static void Unlock(Material material, int commons, int rares)
	{
		// Every weapon is locked first so earlier unlocks do not linger; Take stops at what a
		// rarity has, so a count above it unlocks them all.
		foreach (Weapon w in material.weapons)
			w.unlocked = false;
		// Commons and rares are taken in list order, e.g. (3, 2) unlocks copper's first three
		// commons and first two rares.
		foreach (Weapon w in material.weapons.Where(w => w.rarity == Weapon.Rarity.Common).Take(commons).Concat(material.weapons.Where(w => w.rarity == Weapon.Rarity.Rare).Take(rares)))
			w.unlocked = true;
	}

	// Closes the gallery and opens it again on the first material.
	static void OpenGallery(Player.Commands player)
	{
		// Loading GamePanel through ObjectLoader replaces the open gallery, so the next load
		// builds a fresh grid.
		player.Execute("call ObjectLoader.LoadSceneObject GamePanel");
		player.Execute("call ObjectDummyLoader.LoadSceneObject CollectionPanel");
		player.Execute("wait 2");
	}

	static List<CollectionWeaponController> Tiles()
	{
		// The tests index this list as grid order.
		return EngineHost.FindAll<CollectionWeaponController>();
	}

	static Image Image(CollectionWeaponController tile, string name)
	{
		// Looks up a named child of the tile, such as Background or Weapon, and returns its Image.
		return tile.transform.Find(name).GetComponent<Image>();
	}
}
