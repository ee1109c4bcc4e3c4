using System.Collections;
using TMPro;
using UnityEngine;
using ValdaTro;

/// <summary>
/// The spin panel GiftCenter's circus opens; it turns the wheel to a random slice before the wheel's
/// animation ends on DetectorSpiner, and the collector refreshes its counters as the prize arrives.
/// </summary>
public class Spiner : MonoBehaviour
{
	public static Spiner Instance { get; private set; }

	[SerializeField] TextMeshProUGUI gemsText;
	[SerializeField] TextMeshProUGUI ticketsText;
	[SerializeField] Transform wheel;
	[SerializeField] int slices = 8;
	[SerializeField] float spinTime = 3.5f;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateUI();
		StartCoroutine(Spin());
	}

	/// <summary>
	/// Three whole turns and then a random slice's stop, slowing down to it.
	/// </summary>
	IEnumerator Spin()
	{
		float stop = 3 * 360f + Random.Range(0, slices) * 360f / slices;
		for (float t = 0; t < spinTime; t += Time.deltaTime)
		{
			wheel.localEulerAngles = new Vector3(0, 0, stop * (1 - (1 - t / spinTime) * (1 - t / spinTime)));
			yield return null;
		}
		wheel.localEulerAngles = new Vector3(0, 0, stop);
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
