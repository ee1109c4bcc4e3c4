using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the menu panels by name over the game screen and loads the game's prefabs, sprites and
/// mission assets from Resources: panels from Menus/, weapons from Weapons/, materials from
/// Materials/, other prefabs from Others/, sprites from Sprites/ and missions from
/// Missions/Phase&lt;phase&gt;/Mission&lt;index&gt;.
/// </summary>
public class ObjectLoader : MonoBehaviour
{
	// The name that means the game screen, with no panel open.
	const string GamePanel = "GamePanel";

	public static ObjectLoader Instance { get; private set; }

	/// <summary>
	/// The open panel (the top one when several are open); null on the game screen.
	/// </summary>
	public GameObject objectLoaded { get; private set; }

	/// <summary>
	/// Panel names that PreLoadAllMenus loads ahead of use.
	/// </summary>
	[SerializeField] string[] menus = new string[0];

	Dictionary<string, GameObject> menuPrefabs = new Dictionary<string, GameObject>();
	List<GameObject> opened = new List<GameObject>();

	void Awake()
	{
		if (Instance == null)
			Instance = this;
		else
			Destroy(gameObject);
	}

	public void PreLoadAllMenus()
	{
		foreach (string menu in menus)
		{
			LoadMenu(menu);
		}
	}

	/// <summary>
	/// Opens the panel, closing the open ones unless onTop; "GamePanel" closes them all. Ignored
	/// while the open panel's Animation plays (as ButtonController does), and when that panel is
	/// already the open one.
	/// </summary>
	public void LoadSceneObject(string name, bool onTop = false)
	{
		if (objectLoaded != null)
		{
			Animation anim = objectLoaded.GetComponent<Animation>();
			if (anim != null && anim.isPlaying)
				return;
		}
		Open(name, onTop);
	}

	/// <summary>
	/// Opens the panel at once, even while the open one is animating.
	/// </summary>
	public void LoadSceneObjectForced(string name)
	{
		Open(name, false);
	}

	void Open(string name, bool onTop)
	{
		if (objectLoaded != null && objectLoaded.name == name + "(Clone)")
			return;

		if (!onTop || name == GamePanel)
		{
			foreach (GameObject panel in opened)
			{
				if (panel != null)
					Destroy(panel);
			}
			opened.Clear();
			objectLoaded = null;
		}
		if (name == GamePanel)
		{
			// Back on the game screen the game picks up what the panels changed, such as a mission
			// started from the board.
			GameManager.Instance.StartGameManager();
			return;
		}

		GameObject prefab = LoadMenu(name);
		if (prefab == null)
		{
			Debug.LogError("ObjectLoader: no panel named " + name);
			return;
		}
		objectLoaded = Instantiate(prefab, transform, false);
		opened.Add(objectLoaded);
	}

	GameObject LoadMenu(string name)
	{
		GameObject prefab;
		if (!menuPrefabs.TryGetValue(name, out prefab) || prefab == null)
		{
			prefab = Resources.Load<GameObject>("Menus/" + name);
			if (prefab != null)
				menuPrefabs[name] = prefab;
		}
		return prefab;
	}

	public static GameObject LoadWeaponObject(string prefabName)
	{
		return Resources.Load<GameObject>("Weapons/" + prefabName);
	}

	public static GameObject LoadMaterialObject(string prefabName)
	{
		return Resources.Load<GameObject>("Materials/" + prefabName);
	}

	public static GameObject LoadOtherObject(string name)
	{
		return Resources.Load<GameObject>("Others/" + name);
	}

	public static Sprite LoadSprite(string name)
	{
		return Resources.Load<Sprite>("Sprites/" + name);
	}

	/// <summary>
	/// The mission asset of that index (counted from 1) in that phase; null when there is none.
	/// </summary>
	public static MissionSO LoadMissionInPhase(int missionIndex, int phase)
	{
		return Resources.Load<MissionSO>("Missions/Phase" + phase + "/Mission" + missionIndex);
	}
}
