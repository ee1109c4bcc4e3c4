/*
 * Drives the booted game through Player.Commands scripts ("click", "call", "wait", "touch") and
 * then checks scene, UI and engine state directly. ActiveScene and Sprite read the current scene
 * name and a HUD menu button's sprite, and BootInGameScene loads the Game scene and asserts it is
 * active before handing the player back. The tests cover panel switching through ObjectLoader,
 * touch handling on the menu background, random tips, the alert and the on-screen debug console.
 * Several end by asserting EngineHost.Exceptions is empty, so an exception raised during the run
 * fails them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValdaTro.Basics;
using Xunit;

public class MiscTests
{
	static string ActiveScene()
	{
		return SceneManager.GetActiveScene().name;
	}

	static string Sprite(string button)
	{
		// The path is rooted at Game/HUD/Menu. If the button is missing, Find returns null and the
		// chained GetComponent throws, which fails the calling test.
		return GameObject.Find("Game/HUD/Menu/" + button).GetComponent<Image>().sprite.name;
	}

	static Player.Commands BootInGameScene()
	{
		Player.Commands player = World.Boot();
		player.Execute("call SceneDummy.Load Game");
		// The 0.2 s wait lets the scene load finish before the active scene is read.
		player.Execute("wait 0.2");
		// Asserting here makes a test built on this helper fail at setup rather than later on
		// unrelated state.
		Assert.Equal("Game", ActiveScene());
		return player;
	}

	[Fact]
	public void PanelsSwitchThroughObjectLoader()
	{
		Player.Commands player = World.Boot();
		player.Execute("click OptionsButton");
		// ObjectLoader keeps the panel it spawned in objectLoaded; the "(Clone)" suffix is the
		// name Unity gives instantiated objects.
		GameObject options = ObjectLoader.Instance.objectLoaded;
		Assert.Equal("OptionsPanel(Clone)", options.name);
		Assert.Equal("boton_seleccionado", Sprite("OptionsButton"));

		// While the panel's Animation plays, neither the tab nor the panel changes.
		player.Execute("call ButtonController.ChooseButton ShopButton");
		// Both calls run in the same frame as the click, so the first panel is still animating.
		player.Execute("call ObjectDummyLoader.LoadSceneObject ShopPanel");
		// Same, not Equal: the loader must still hold the very instance the click created.
		Assert.Same(options, ObjectLoader.Instance.objectLoaded);
		Assert.Equal("boton", Sprite("ShopButton"));

		// Half a second lets the opening animation finish, so later switches are accepted.
		player.Execute("wait 0.5");
		player.Execute("click CreditsButton");
		// Settings and Credits are sibling children of the options panel, and only one is active
		// at a time.
		Assert.False(options.transform.Find("Settings").gameObject.activeSelf);
		Assert.True(options.transform.Find("Credits").gameObject.activeSelf);
		player.Execute("click BackButton");
		Assert.True(options.transform.Find("Settings").gameObject.activeSelf);

		// The on-top variant swaps objectLoaded but leaves the earlier panel alive and active
		// underneath.
		player.Execute("call ObjectDummyLoader.LoadSceneObjectOnTop PotionsPanel");
		player.Execute("wait 0.5");
		Assert.Equal("PotionsPanel(Clone)", ObjectLoader.Instance.objectLoaded.name);
		Assert.True(options != null && options.activeInHierarchy);

		player.Execute("call ObjectDummyLoader.LoadSceneObject MaterialsPanel");
		player.Execute("wait 0.5");
		Assert.Equal("MaterialsPanel(Clone)", ObjectLoader.Instance.objectLoaded.name);
		// Unity's overloaded == is true for a destroyed object, so this checks that a plain load
		// destroyed the stacked options panel.
		Assert.True(options == null);
		// Only the new panel remains under the loader.
		Assert.Equal(1, ObjectLoader.Instance.transform.childCount);

		player.Execute("click MaterialsPanel(Clone)/CloseButton");
		// Closing clears objectLoaded and removes the last child.
		Assert.Null(ObjectLoader.Instance.objectLoaded);
		Assert.Equal(0, ObjectLoader.Instance.transform.childCount);
		// The options tab kept its selected sprite from the first click until this close.
		Assert.Equal("boton", Sprite("OptionsButton"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void MenuBackgroundTapReachesTouchEvent()
	{
		Player.Commands player = World.Boot();
		List<string> errors = new List<string>();
		// Only Error-level lines are kept. The finally block resets the handler so it cannot
		// outlive this test, even if a step throws.
		EngineHost.LogHandler = (type, text) => { if (type == LogType.Error) errors.Add(text); };
		try
		{
			player.Execute("call SceneDummy.Load Nowhere");
			player.Execute("wait 0.2");
		}
		finally
		{
			EngineHost.LogHandler = null;
		}
		// Loading an unknown scene name logs an error and leaves the menu scene active.
		Assert.Equal("menu", ActiveScene());
		Assert.Contains(errors, e => e.StartsWith("Scene 'Nowhere' couldn't be loaded"));

		player.Execute("call SceneDummy.Load Game");
		player.Execute("wait 0.2");
		Assert.Equal("Game", ActiveScene());

		// A drag released over the forge is no tap (a short one: the forge stays under the finger).
		player.Execute("touch 540 960 began");
		// Two pixels of movement between began and ended is enough to turn the touch into a drag.
		player.Execute("touch 538 960 moved");
		player.Execute("touch 540 960 ended");
		player.Execute("wait 0.2");
		Assert.Equal("Game", ActiveScene());

		// The forge's TouchEvent returns to the main scene.
		player.Execute("touch 540 960 began");
		// A began/ended pair with no move is a tap, which the forge's TouchEvent turns into a
		// scene change after the 0.5 s wait.
		player.Execute("touch 540 960 ended");
		player.Execute("wait 0.5");
		Assert.Equal("menu", ActiveScene());
		// A GameManager is still present once the menu scene is back.
		Assert.NotNull(World.Find<GameManager>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void MenuBackgroundDragStopsAtLimits()
	{
		Player.Commands player = BootInGameScene();
		MenuEvents menu = World.Find<MenuEvents>();
		Rigidbody2D body = menu.GetComponent<Rigidbody2D>();

		player.Execute("touch 540 960 began");
		// A 60 pixel move to the left gives the menu's Rigidbody2D a negative x velocity, and 0.1
		// s of play then moves the transform left.
		player.Execute("touch 480 960 moved");
		Assert.True(body.velocity.x < 0f);
		float x = menu.transform.position.x;
		player.Execute("wait 0.1");
		Assert.True(menu.transform.position.x < x);

		// Moved left until the right limit reaches the screen's right edge: stopped there, and a drag left no longer pushes.
		player.Execute("wait 1");
		Assert.Equal(Vector2.zero, body.velocity);
		// LimitRight is 1 wide.
		Assert.InRange(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2)).x - menu.transform.Find("LimitRight").position.x, -0.5f, 0.5f);
		// Going further left, from 480 to 420, adds no velocity once the limit is reached.
		player.Execute("touch 420 960 moved");
		Assert.Equal(Vector2.zero, body.velocity);

		// Dragged back right, it moves again.
		player.Execute("touch 480 960 moved");
		Assert.True(body.velocity.x > 0f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TipNeverRepeatsTheLastOne()
	{
		Player.Commands player = World.Boot();
		// Seeding Unity's Random makes the sequence of tips the same on every run.
		Random.InitState(7);
		player.Execute("call ObjectDummyLoader.LoadSceneObject OptionsPanel");
		TipsSO tips = Resources.Load<TipsSO>("Data/Tips");
		string last = TipText(player);
		Assert.Contains(last, tips.tips);
		HashSet<string> seen = new HashSet<string> { last };
		// Each of the 40 clicks must show a tip different from the one just before it. All of them
		// are gathered in seen.
		for (int i = 0; i < 40; i++)
		{
			player.Execute("click NextTipButton");
			string tip = TipText(player);
			Assert.NotEqual(last, tip);
			seen.Add(last = tip);
		}
		// The run must have shown every entry of the Tips asset, which assumes the entries are
		// distinct.
		Assert.Equal(tips.tips.Length, seen.Count);
	}

	static string TipText(Player.Commands player)
	{
		// Texts() lines have the form "path: text". If no line matches, line is null and Substring
		// throws.
		string line = player.Texts().Find(t => t.Contains("/Settings/Tip/Text: "));
		return line.Substring(line.IndexOf(": ") + 2);
	}

	[Fact]
	public void AlertHidesOnlyAfterItsDelay()
	{
		Player.Commands player = World.Boot();
		Alerter alerter = GameManager.Instance.alerter;
		// With an empty title the Title object stays inactive. The final argument is the hide
		// delay that the test name refers to.
		alerter.ActivateAlert(Alerter.Position.Middle, "The event is locked.", string.Empty, 400f);
		Assert.Contains("Game/Alert/Panel/Text: The event is locked.", player.Texts());
		Assert.False(alerter.transform.Find("Panel/Title").gameObject.activeSelf);

		player.Execute("click Alert");
		// A click right after the alert opens is ignored.
		Assert.True(alerter.gameObject.activeSelf);
		player.Execute("wait 0.3");
		// Pressed within the frame, while its sound's source is alive.
		alerter.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.False(alerter.gameObject.activeSelf);
		Assert.Contains(EngineHost.FindAll<AudioSource>(), a => a.clip.name.EndsWith("TutorialPanel"));
	}

	[Fact]
	public void DebugConsoleShowsTogglesAndClears()
	{
		Player.Commands player = World.Boot();
		MobileDebug.Log("forge lit");
		// MobileDebug.Log adds a DebugText clone whose text ends in ". forge lit".
		Assert.Contains(player.Texts(), t => t.StartsWith("MobileDebug/ScrollView/Content/DebugText(Clone): ") && t.EndsWith(". forge lit"));
		player.Execute("click DebugToggle");
		// The first toggle hides the line, the second shows exactly one copy again, and clear
		// removes every text under MobileDebug.
		Assert.Empty(player.Texts("forge lit"));
		player.Execute("click DebugToggle");
		Assert.Single(player.Texts("forge lit"));
		player.Execute("click DebugClear");
		Assert.Empty(player.Texts().FindAll(t => t.StartsWith("MobileDebug/")));
	}
}
