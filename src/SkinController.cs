using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On GameManager's object: the skins on sale and the equipped ones. Equipping a player skin puts
/// its character in the scene and its sound keys in AudioManager; a background skin sets the
/// scene's sprites and starts its music.
/// </summary>
public class SkinController : MonoBehaviour
{
	[Header("Skins")]
	[SerializeField] PlayerSkin[] talkorSkins;
	[SerializeField] PlayerSkin[] valaSkins;
	[SerializeField] BackgroundSkin[] backgroundSkins;

	[Header("Scene")]
	// The equipped player skin's prefab is made here.
	[SerializeField] Transform characterParent;
	[SerializeField] Image background;
	[SerializeField] Image backgroundLight;
	[SerializeField] Image fireLight;
	[SerializeField] Image anvil;

	PlayerSkin playerSkin;
	BackgroundSkin backgroundSkin;
	GameObject character;

	public PlayerSkin[] GetTalkorSkins()
	{
		return talkorSkins;
	}

	public PlayerSkin[] GetValaSkins()
	{
		return valaSkins;
	}

	public BackgroundSkin[] GetBackgroundSkins()
	{
		return backgroundSkins;
	}

	PlayerSkin[] GetPlayerSkins()
	{
		PlayerSkin[] all = new PlayerSkin[talkorSkins.Length + valaSkins.Length];
		talkorSkins.CopyTo(all, 0);
		valaSkins.CopyTo(all, talkorSkins.Length);
		return all;
	}

	public void LoadPlayerSkin(string skinName)
	{
		PlayerSkin skin = Array.Find(GetPlayerSkins(), x => x.name == skinName);
		if (skin == null)
		{
			return;
		}
		playerSkin = skin;

		if (character != null)
		{
			Destroy(character);
		}
		if (skin.prefab != null)
		{
			character = Instantiate(skin.prefab, characterParent, false);
		}

		AudioManager.extasis = skin.sounds.extasis;
		AudioManager.hello = skin.sounds.hello;
		AudioManager.cof = skin.sounds.cof;
		AudioManager.potion = skin.sounds.potion;
		AudioManager.gema = skin.sounds.gema;
	}

	public void LoadBackgroundSkin(string skinName)
	{
		BackgroundSkin skin = Array.Find(backgroundSkins, x => x.name == skinName);
		if (skin == null)
		{
			return;
		}
		backgroundSkin = skin;

		background.sprite = skin.background;
		backgroundLight.sprite = skin.backgroundLight;
		fireLight.sprite = skin.fireLight;
		fireLight.color = skin.fireColor;
		anvil.sprite = skin.anvil;

		// The music starts again only when the new background has another one.
		if (AudioManager.Instance.currentMusic != skin.backgroundMusic)
		{
			AudioManager.Instance.currentMusic = skin.backgroundMusic;
			AudioManager.Instance.PlayMusic(skin.backgroundMusic, true);
		}
	}

	public bool isThisPlayerSkinEquiped(string skinName)
	{
		return playerSkin != null && playerSkin.name == skinName;
	}

	public bool isThisBackgroundSkinEquiped(string skinName)
	{
		return backgroundSkin != null && backgroundSkin.name == skinName;
	}

	// Marks the skins bought from the save; equip also puts on the saved selection.
	public void LoadSkinData(bool equip)
	{
		DataManager.Instance.UpdatePlayerSkins(GetPlayerSkins());
		DataManager.Instance.UpdateBackgroundSkins(backgroundSkins);
		if (equip)
		{
			LoadPlayerSkin(DataManager.Instance.PlayerSkinSelected);
			LoadBackgroundSkin(DataManager.Instance.BackgroundSkinSelected);
		}
	}

	public void SaveSkinData()
	{
		if (playerSkin != null)
		{
			DataManager.Instance.PlayerSkinSelected = playerSkin.name;
		}
		if (backgroundSkin != null)
		{
			DataManager.Instance.BackgroundSkinSelected = backgroundSkin.name;
		}
	}

	// The gift rocks of the equipped background.
	public Sprite GetGoldRockSprite()
	{
		return backgroundSkin.giftGoldSprite;
	}

	public Sprite GetGemRockSprite()
	{
		return backgroundSkin.giftGemSprite;
	}

	public float GetGoldRockScale()
	{
		return backgroundSkin.giftScale;
	}
}
