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

	/// <summary>
	/// The close button: back to the game, releasing the block GiftCenter took for the spin and
	/// restarting its counter; ignored while the panel is still opening.
	/// </summary>
	public void Close()
	{
		ObjectLoader.Instance.LoadSceneObject("GamePanel");
		if (ObjectLoader.Instance.objectLoaded != null)
			return;
		Blocker.RemoveBlockDown();
		GiftCenter.Instance.StartCounter();
	}
}
