using TMPro;
using UnityEngine;
using ValdaTro;

/// <summary>
/// The spin panel GiftCenter's circus opens; its wheel's animation ends on DetectorSpiner, and the
/// collector refreshes its counters as the prize arrives.
/// </summary>
public class Spiner : MonoBehaviour
{
	public static Spiner Instance { get; private set; }

	[SerializeField] TextMeshProUGUI gemsText;
	[SerializeField] TextMeshProUGUI ticketsText;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateUI();
	}

	public void UpdateUI()
	{
		gemsText.text = GlobalManager.Instance.gems.AdjustNumber();
		ticketsText.text = GlobalManager.Instance.tickets.AdjustNumber();
	}
}
