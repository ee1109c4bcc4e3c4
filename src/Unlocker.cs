using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the unlock popups one after another; a rewarded one pays its gems when it is closed.
/// </summary>
public class Unlocker : MonoBehaviour
{
	public enum UnlockType { Weapon, Legendary_Weapon, Mission, Material, Time_Vortex_Active, Time_Vortex_Inactive }

	public static Unlocker Instance { get; private set; }

	[SerializeField] GameObject panel;
	[SerializeField] TextMeshProUGUI titleText;
	[SerializeField] TextMeshProUGUI text;
	[SerializeField] Image icon;
	[SerializeField] TextMeshProUGUI rewardText;
	[SerializeField] Button closeButton;
	// Icon for each UnlockType (by its index), shown when the unlock brings none.
	[SerializeField] Sprite[] typeIcons;

	class Unlock
	{
		public UnlockType type;
		public string title;
		public string text;
		public Sprite icon;
		public bool reward;
		public float amount;
	}

	Queue<Unlock> queue = new Queue<Unlock>();
	Unlock current;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		closeButton.onClick.AddListener(Close);
		panel.SetActive(false);
	}

	public void AddUnlock(UnlockType type, string title, string text, Sprite icon = null, bool reward = false, float amount = 0)
	{
		queue.Enqueue(new Unlock { type = type, title = title, text = text, icon = icon, reward = reward, amount = amount });
		if (current == null)
		{
			ShowNext();
		}
	}

	void ShowNext()
	{
		if (queue.Count == 0)
		{
			current = null;
			panel.SetActive(false);
			return;
		}

		current = queue.Dequeue();
		titleText.text = current.title;
		text.text = current.text;
		Sprite sprite = current.icon;
		if (sprite == null && typeIcons != null && (int)current.type < typeIcons.Length)
		{
			sprite = typeIcons[(int)current.type];
		}
		icon.sprite = sprite;
		icon.gameObject.SetActive(sprite != null);
		rewardText.text = current.reward ? "Reward: " + current.amount : string.Empty;
		rewardText.gameObject.SetActive(current.reward);
		panel.SetActive(true);
	}

	// The close button: pays a rewarded popup, then shows the next one.
	public void Close()
	{
		if (current == null)
		{
			return;
		}
		if (current.reward)
		{
			CoinSpawner.Gems(current.amount, closeButton.transform.position, true);
		}
		ShowNext();
	}
}
