/*
 * Asset that holds an interstitial ad's analytics name, id, store ids per platform, a clicked flag
 * and one sprite for each system language.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AdInterstitial", menuName = "Ads/Interstitial")]
public class AdInterstitial : ScriptableObject {

	public string analyticsName;
	public int id;
	public string iOSStoreId;
	public string androidStoreID;
	public bool adClicked = false;

	[System.Serializable]
	public class AdSpritesLanguage
	{
		public Sprite sprite;
		public SystemLanguage language;
	}

	public AdSpritesLanguage[] ad;
}
