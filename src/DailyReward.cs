/*
 * Runs a seven-day daily reward panel. StartDailyReward asks CheckDailyReward whether the last
 * reward time saved in DataManager is at least a day old. If it is, the panel opens, which blocks
 * smashing through Blocker, and CreateRewards paints the claimed days and arms the next day's
 * button. Clicking that button runs ClaimReward, which rolls and spawns the reward, saves it with
 * AddNewReward and enables closing. CheckDailyReward must run before CreateRewards because it sets
 * reStart, which decides whether the saved streak is wiped.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using ValdaTro;

public class DailyReward : MonoBehaviour
{
	/// <summary>
	/// Per-day inclusive ranges for gem and ticket amounts, indexed by the same day number as
	/// buttonRewards.
	/// </summary>
	[Serializable]
	private class Rewards
	{
		public int minGems;
		public int maxGems;

		public int minTickets;
		public int maxTickets;
	}

	[Serializable]
	public enum RewardType { Gems, Tickets, Both }

	[SerializeField] private GameObject closeButton = null;
	
	[Space]
	[SerializeField] private Button[] buttonRewards = null;
	[Space]
	[SerializeField] private Rewards[] rewards = null;

	[Space]
	[SerializeField] private Sprite gemRewardSprite = null;
	[SerializeField] private Sprite ticketRewardSprit = null;
	[SerializeField] private Sprite lastRewardSprit = null;
	[SerializeField] private Sprite gemSprite = null;
	[SerializeField] private Sprite ticketSprite = null;

	[Space]
	[SerializeField] private UnityEngine.Material selectedMaterial = null;

	[Space]
	[SerializeField] private Transform rewardContainer = null;
	[SerializeField] private GameObject rewardPrefab = null;

	// Controladores DailyReward
	private bool reStart = false;
	/// <summary>
	/// Stays false from the eligibility check until a reward is claimed; while true, clicks are
	/// ignored and ClosePanel is allowed.
	/// </summary>
	private bool canClose = false;
	
	public void StartDailyReward()
	{
		if (CheckDailyReward())
		{
			OpenPanel();
			CreateRewards();
		}
	}

	private bool CheckDailyReward()
	{
		// Refuses while the tutorial runs, when no TutorialManager exists, or when the panel is
		// already open, so an open panel is never rebuilt mid-claim.
		if (TutorialManager.Instance == null || TutorialManager.Instance.isActive || gameObject.activeSelf) return false;
		
		canClose = false;
		string lastRewardTime = SingletonScriptableObject<DataManager>.Instance.GetLastRewardTime();
		
		// Si es la primera vez que entras en el Panel, creamos el Daily Reward
		if (lastRewardTime == string.Empty) 
			return true;

		// A saved time that cannot be parsed is treated like a missing one and grants the reward.
		if (!DateTime.TryParse(lastRewardTime, out DateTime lastReward)) 
			return true;

		DateTime currentTime = DateTime.Now;
		
		int compareTimes = DateTime.Compare(lastReward, currentTime);
		if (compareTimes < 0)
		{
			TimeSpan timeSinceReward = (currentTime.Subtract(lastReward));
			// Eligible once 24 hours have passed, and reStart is set only on this path. Example:
			// 30 hours gives TotalDays 1.25, eligible with the streak kept; 50 hours gives about
			// 2.08, so reStart becomes true.
			if (timeSinceReward.TotalDays >= 1)
			{
				// Si son dos días en lugar de uno, reiniciamos el Daily Reward al día 0
				reStart = timeSinceReward.TotalDays >= 2 ? true : false;
				return true;
			}
		}

		return false;
	}
	
	private void CreateRewards()
	{
		// One entry per claimed day, in order; a missed day or a finished seven-day cycle replaces
		// them with what RestartDailyRewards returns.
		RewardType[] claimedRewards = SingletonScriptableObject<DataManager>.Instance.GetDailyRewards();

		// Si ha pasado un día de más, reiniciamos el Daily Reward
		if (reStart || claimedRewards.Length >= 7)
			claimedRewards = SingletonScriptableObject<DataManager>.Instance.RestartDailyRewards();

		for (int i = 0; i < claimedRewards.Length; i++)
		{
			Image image = buttonRewards[i].GetComponentInChildren<Image>();
			TextMeshProUGUI text = buttonRewards[i].GetComponentInChildren<TextMeshProUGUI>();

			switch (claimedRewards[i])
			{
				case RewardType.Gems:
					image.sprite = gemRewardSprite;
					break;
				case RewardType.Tickets:
					image.sprite = ticketRewardSprit;
					break;
				case RewardType.Both:
					image.sprite = lastRewardSprit;
					break;
				default:
					break;
			}

			text.fontSharedMaterial = selectedMaterial;
		}

		// buttonRewards needs at least claimedRewards.Length + 1 entries, which means seven buttons for
		// day indices 0 to 6.
		int day = claimedRewards.Length;
		// The next day is the count of claimed ones: with three claimed, buttons 0 to 2 are
		// painted and button 3 is highlighted and armed.
		buttonRewards[day].GetComponentInChildren<TextMeshProUGUI>().fontSharedMaterial = selectedMaterial;

		// Activamos el Resplandor del botón
		buttonRewards[day].transform.GetChild(0).Find("Resplandor").gameObject.SetActive(true);

		// Clearing first stops repeated openings from stacking several ClaimReward listeners; the
		// lambda captures the local day, so it claims that index.
		buttonRewards[day].onClick.RemoveAllListeners();
		buttonRewards[day].onClick.AddListener(() => ClaimReward(buttonRewards[day].transform.position, day));
	}

	private void ClaimReward(Vector3 position, int day)
	{
		if (canClose)
			return;

		RewardType reward;

		// The int overload of Random.Range excludes its upper bound, so 0 or 1 picks Gems or
		// Tickets with equal odds; day index 6 always gives Both.
		if (day < 6) reward = (RewardType)UnityEngine.Random.Range(0, 2);
		else reward = RewardType.Both;

		switch (reward)
		{
			case RewardType.Gems:
				// The +1 makes the int range inclusive: min 5 and max 10 yields 5 to 10, then
				// widens to float for the spawner and label.
				float gems = UnityEngine.Random.Range(rewards[day].minGems, rewards[day].maxGems + 1);
				CoinSpawner.Gems(gems, position, true);
				buttonRewards[day].GetComponentInChildren<Image>().sprite = gemRewardSprite;
				CreateReward("Reward: ", gems);
				break;
			case RewardType.Tickets:
				float tickets = UnityEngine.Random.Range(rewards[day].minTickets, rewards[day].maxTickets + 1);
				CoinSpawner.Tickets(tickets, position, true);
				buttonRewards[day].GetComponentInChildren<Image>().sprite = ticketRewardSprit;
				CreateReward("Reward: ", tickets, true);
				break;
			case RewardType.Both:
				float gemsRandom = UnityEngine.Random.Range(rewards[day].minGems, rewards[day].maxGems + 1);
				float ticketsRandom = UnityEngine.Random.Range(rewards[day].minTickets, rewards[day].maxTickets + 1);
				CoinSpawner.Gems(gemsRandom, position, true);
				CoinSpawner.Tickets(ticketsRandom, position, true);
				buttonRewards[day].GetComponentInChildren<Image>().sprite = lastRewardSprit;
				CreateReward("Reward: ", gemsRandom);
				CreateReward(string.Empty, ticketsRandom, true);
				break;
			default:
				break;
		}

		// Remove the event of open
		buttonRewards[day].onClick.RemoveAllListeners();

		// Desactivamos el Resplandor del botón
		buttonRewards[day].transform.GetChild(0).Find("Resplandor").gameObject.SetActive(false);

		// Add to save
		SingletonScriptableObject<DataManager>.Instance.AddNewReward(reward);

		// Activate close button
		closeButton.SetActive(true);
		canClose = true;
	}

	public void ClosePanel()
	{
		if (canClose)
		{
			gameObject.SetActive(false);
			Blocker.RemoveBlockSmash();
		}
	}

	private void OpenPanel()
	{
		gameObject.SetActive(true);
		Blocker.BlockSmash();
	}

	private void CreateReward(string dayText, float amount, bool isTicket = false)
	{
		GameObject reward = Instantiate(rewardPrefab, rewardContainer, false);
		reward.GetComponentInChildren<Image>().sprite = isTicket ? ticketSprite : gemSprite;
		// Label is the prefix followed by the amount, for example "Reward: 12".
		reward.GetComponentInChildren<TextMeshProUGUI>().text = dayText + amount;
	}
}
