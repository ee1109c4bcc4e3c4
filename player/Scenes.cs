// The build's scene list (Unity's build settings): each scene is its root prefabs (Resources paths) in scene order,
// which is also the order they wake and start. Scene 0 boots the game and loads scene 1, "menu", the game itself;
// "Game" holds the draggable menu background (MenuEvents); "Shop", "Servant" and "Missions" are the other names
// MenuEvents loads, plain scenes whose SceneDummy returns to "menu".
public static class Scenes
{
	public static readonly string[] Names = { "Loading", "menu", "Game", "Shop", "Servant", "Missions" };

	public static readonly string[][] Roots =
	{
		new[] { "Scenes/Common/Camera", "Scenes/Loading/LoadGame", "Scenes/Loading/Tips" },
		new[]
		{
			"Scenes/Common/Camera",
			"Scenes/menu/AudioManager",
			"Scenes/menu/ObjectLoader",
			"Scenes/menu/CoinSpawner",
			"Scenes/menu/Game",
			"Scenes/menu/GiftCenter",
			"Scenes/menu/Unlocker",
			"Scenes/menu/Blocker",
			"Scenes/menu/MissionsManager",
			"Scenes/menu/GameCenterManager",
			"Scenes/menu/IAPManager",
			"Scenes/menu/ServantManager",
			"Scenes/menu/GarbageManager",
			"Scenes/menu/MobileDebug",
			"Scenes/Common/SceneManager"
		},
		new[] { "Scenes/Common/Camera", "Scenes/Game/Background", "Scenes/Common/SceneManager" },
		new[] { "Scenes/Common/Camera", "Scenes/Common/SceneManager" },
		new[] { "Scenes/Common/Camera", "Scenes/Common/SceneManager" },
		new[] { "Scenes/Common/Camera", "Scenes/Common/SceneManager" }
	};

	// Registers the scenes with the engine, in build order.
	public static void Register()
	{
		UnityEngine.EngineHost.ClearScenes();
		for (int i = 0; i < Names.Length; i++)
			UnityEngine.EngineHost.AddScene(Names[i], Roots[i]);
	}
}
