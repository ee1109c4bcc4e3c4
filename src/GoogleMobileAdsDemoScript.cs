/*
 * Keeps one instance as Instance, destroying later copies in Awake, and holds a static output
 * message that can only be set. Update keeps a moving average of frame time.
 */
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public static GoogleMobileAdsDemoScript Instance;

	private static string outputMessage = string.Empty;

	private float deltaTime;

	public static string OutputMessage
	{
		set
		{
			outputMessage = value;
		}
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}

	public void Start()
	{
	}

	public void Update()
	{
		// Each frame moves the average 10% toward the latest deltaTime; 0.02 followed by a 0.03
		// frame gives 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private void CreateAdRequest()
	{
	}

	private void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
	}

	public void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	}

	private void RequestNativeExpressAdView()
	{
		string adUnitId = "YOUR_NATIVE_AD_UNIT_ID";
	}

	public void RequestRewardBasedVideo()
	{
		string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
	}

	public void ShowInterstitial()
	{
	}

	public void ShowRewardBasedVideo()
	{
	}
}
