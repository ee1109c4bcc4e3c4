/*
 * Drives two reward popups. A coroutine waits a random time between minTime and maxTime, after any
 * active tutorial. It then polls until no scene object is loaded, the GameCenterController panel
 * is hidden and no special mission is selected, and opens the circus panel; its buttons either
 * load the spin panel or restart the countdown. The Gift methods show giftPanel with a gold or gem
 * amount, which goes behind a video offer unless the pro version is owned, and UpdateReward wires
 * the confirm button to spawn the currency and close the panel.
 */
using System.Collections;
using ValdaTro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftCenter : MonoBehaviour
{
	[SerializeField]
	private GameObject circusPanel;

	[SerializeField]
	private Button circusButton;

	[SerializeField]
	private Button closeCircusButton;

	/// <summary>
	/// Stays false for 0.8 s after the circus panel opens; both circus buttons ignore presses until
	/// CircusCanBePressed sets it.
	/// </summary>
	private bool circusCanBePressed;

	[Header("Gift Gold or Gems")]
	[SerializeField]
	private Transform giftPanel;

	[SerializeField]
	private TextMeshProUGUI title;

	[SerializeField]
	private TextMeshProUGUI description;

	[SerializeField]
	private TextMeshProUGUI rewardText;

	[SerializeField]
	private Button yesButton;

	[SerializeField]
	private Button noButton;

	[Space]
	[Header("Images")]
	[SerializeField]
	private Image goldImage;

	[SerializeField]
	private Image gemsImage;

	private float timePassed;

	private float timeToPass;

	[Header("Roullete")]
	[Tooltip("Tiempo mínimo que tarda la ruleta en aparecer")]
	public float minTime = 150f;

	[Tooltip("Tiempo máximo que tarda la ruleta en aparecer")]
	public float maxTime = 300f;

	public static GiftCenter Instance { get; private set; }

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

	private void Start()
	{
		StartCounter();
	}

	private IEnumerator ROOOOOLLL()
	{
		timePassed = 0f;
		// Float Random.Range includes both bounds, so with the defaults the wait is 150 to 300
		// seconds.
		timeToPass = Random.Range(minTime, maxTime);
		while (TutorialManager.Instance.isActive)
		{
			yield return new WaitForSeconds(0.5f);
		}
		// Counts scaled deltaTime, so the countdown does not advance while timeScale is 0.
		while (timePassed < timeToPass)
		{
			timePassed += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		while (true)
		{
			if (ObjectLoader.Instance.objectLoaded == null && GameCenterManager.Instance.GameCenterController.IsGameCenterPanelHiden() && (GlobalManager.Instance.missionSelected == null || GlobalManager.Instance.missionSelected.subType == Mission.SubType.None))
			{
				break;
			}
			// While a special mission is selected or any Blocker block is active, the check
			// repeats every 60 s instead of every 0.5 s.
			if ((GlobalManager.Instance.missionSelected != null && GlobalManager.Instance.missionSelected.subType != Mission.SubType.None) || Blocker.NumBlocks > 0)
			{
				yield return new WaitForSeconds(60f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
		yield return new WaitForSeconds(0.5f);
		OpenRoullete();
		timePassed = 0f;
	}

	public void StartCounter()
	{
		circusPanel.SetActive(false);
		StartCoroutine(ROOOOOLLL());
	}

	private void OpenRoullete()
	{
		circusCanBePressed = false;
		Invoke("CircusCanBePressed", 0.8f);
		Blocker.BlockSmash();
		circusPanel.SetActive(true);
		// Listeners are cleared before adding so reopening the panel never stacks handlers.
		circusButton.onClick.RemoveAllListeners();
		circusButton.onClick.AddListener(delegate
		{
			if (!circusCanBePressed)
			{
				return;
			}
			// Accepting replaces the smash block with BlockDown(true) and opens SpinPanel; the
			// countdown is not restarted on this path.
			Blocker.RemoveBlockSmash();
			Blocker.BlockDown(true);
			ObjectLoader.Instance.LoadSceneObject("SpinPanel");
			circusPanel.SetActive(false);
			circusButton.onClick.RemoveAllListeners();
			closeCircusButton.onClick.RemoveAllListeners();
		});
		closeCircusButton.onClick.RemoveAllListeners();
		closeCircusButton.onClick.AddListener(delegate
		{
			if (circusCanBePressed)
			{
				Blocker.RemoveBlockSmash();
				circusPanel.SetActive(false);
				// Dismissing restarts the countdown with a new random delay.
				StartCounter();
				circusButton.onClick.RemoveAllListeners();
				closeCircusButton.onClick.RemoveAllListeners();
			}
		});
	}

	private void CircusCanBePressed()
	{
		circusCanBePressed = true;
	}

	public void GiftGold(float amount)
	{
		// Zero or negative amounts show nothing.
		if (!(amount <= 0f))
		{
			ObjectLoader.Instance.LoadSceneObject("GamePanel");
			Blocker.BlockSmash();
			UpdateReward("Golden Rock", "You have found a golden rock!\nIt contains some gold.", amount, isGold: true);
			giftPanel.gameObject.SetActive(true);
		}
	}

	public void GiftGems(float amount)
	{
		if (!(amount <= 0f))
		{
			ObjectLoader.Instance.LoadSceneObject("GamePanel");
			Blocker.BlockSmash();
			UpdateReward("Gems Rock", "You have found a rock full of gems!\nIt contains some gems.", amount, isGold: false);
			giftPanel.gameObject.SetActive(true);
		}
	}

	public void GiftGoldVideo(float amount)
	{
		if (!(amount <= 0f))
		{
			ObjectLoader.Instance.LoadSceneObject("GamePanel");
			Blocker.BlockSmash();
			// Without the pro version the panel first offers a video. YES requests one, and the
			// first callback given to RewardVideo turns the offer into the reward screen; the
			// second callback is empty.
			if (!DataManager.Instance.ProVersion)
			{
				noButton.gameObject.SetActive(true);
				yesButton.GetComponentInChildren<TextMeshProUGUI>().text = "YES";
				rewardText.transform.parent.gameObject.SetActive(false);
				title.text = "Strange Gold Rock";
				description.text = "You have found a strange rock!\nIt contains a lot of gold.\nWatch a video to research it!";
				yesButton.onClick.RemoveAllListeners();
				yesButton.onClick.AddListener(delegate
				{
					AnalyticsHelper.VideoRequested("RockGold");
					UnityAdsManager.Instance.RewardVideo(delegate
					{
						// title.text still holds the offer title set above, so the reward screen
						// keeps it.
						UpdateReward(title.text, "You have found a strange rock!\nIt contains a lot of gold.", amount, isGold: true, aLot: true);
					}, delegate
					{
					}, "RockGold");
				});
			}
			else
			{
				UpdateReward("Strange Gold Rock", "You have found a strange rock!\nIt contains a lot of gold.", amount, isGold: true, aLot: true);
			}
			giftPanel.gameObject.SetActive(true);
		}
	}

	public void GiftGemsVideo(float amount)
	{
		if (!(amount <= 0f))
		{
			ObjectLoader.Instance.LoadSceneObject("GamePanel");
			Blocker.BlockSmash();
			if (!DataManager.Instance.ProVersion)
			{
				noButton.gameObject.SetActive(true);
				yesButton.GetComponentInChildren<TextMeshProUGUI>().text = "YES";
				rewardText.transform.parent.gameObject.SetActive(false);
				title.text = "Strange Gems Rock";
				description.text = "You have found a strange rock!\nIt contains a lot of gems.\nWatch a video to research it!";
				yesButton.onClick.RemoveAllListeners();
				yesButton.onClick.AddListener(delegate
				{
					AnalyticsHelper.VideoRequested("RockGems");
					UnityAdsManager.Instance.RewardVideo(delegate
					{
						UpdateReward(title.text, "You have found a strange rock!\nIt contains a lot of gems.", amount, isGold: false, aLot: true);
					}, delegate
					{
					}, "RockGems");
				});
			}
			else
			{
				UpdateReward("Strange Gems Rock", "You have found a strange rock!\nIt contains a lot of gems.", amount, isGold: false, aLot: true);
			}
			giftPanel.gameObject.SetActive(true);
		}
	}

	private void UpdateReward(string title, string description, float amount, bool isGold, bool aLot = false)
	{
		noButton.gameObject.SetActive(false);
		yesButton.GetComponentInChildren<TextMeshProUGUI>().text = "Ok";
		rewardText.transform.parent.gameObject.SetActive(true);
		this.title.text = title;
		this.description.text = description;
		// Gold is formatted through AdjustNumber and gems with plain ToString, so 25 gems show as
		// "Reward: 25".
		rewardText.text = "Reward: " + (isGold ? amount.AdjustNumber() : amount.ToString());
		gemsImage.gameObject.SetActive(!isGold);
		goldImage.gameObject.SetActive(isGold);
		yesButton.onClick.RemoveAllListeners();
		yesButton.onClick.AddListener(delegate
		{
			// The panel closes 1.2 s after the tap; the listener removes itself, so a second tap
			// in that window pays nothing.
			Invoke("ExitGift", 1.2f);
			if (!isGold)
			{
				CoinSpawner.Gems(amount, gemsImage.transform.position, true);
			}
			else
			{
				CoinSpawner.Gold(amount, goldImage.transform.position, true);
			}
			yesButton.onClick.RemoveAllListeners();
		});
	}

	public void GiftProVersion(float amount)
	{
		if (!(amount <= 0f))
		{
			ObjectLoader.Instance.LoadSceneObject("GamePanel");
			Blocker.BlockSmash();
			// The amount is shown and paid as gems.
			UpdateReward("Pro Version", "You have purchased a epic or legendary pack. Here you have the video rewards.", amount, isGold: false);
			giftPanel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Also the Invoke target by name, so renaming it breaks the delayed close.
	/// </summary>
	public void ExitGift()
	{
		giftPanel.gameObject.SetActive(false);
		Blocker.RemoveBlockSmash();
	}
}
