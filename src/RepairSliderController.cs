using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the repair slider: its value is a marker going to and fro, and a target bar sits somewhere
/// along it. A hit with the marker inside the bar repairs one point; outside it takes one away.
/// </summary>
public class RepairSliderController : MonoBehaviour
{
	// Sweeps from one end to the other per second, before the mission's multiplier.
	[SerializeField] float baseSpeed = 1f;
	// Part of the slider the bar covers, before the mission's multiplier.
	[SerializeField] float baseBarSize = 0.25f;
	// The bar's graphic, placed over the slider.
	[SerializeField] RectTransform repairBar;

	float speed = 1f;
	float barSize = 0.25f;
	float barStart;
	// Marker position from 0 to 1.
	float marker;
	int direction = 1;
	bool moving;

	public void SetSlider(float speedBarMultiplier, float sizeBarMultiplier)
	{
		speed = baseSpeed * speedBarMultiplier;
		barSize = Mathf.Clamp01(baseBarSize * sizeBarMultiplier);
		ResetSlider();
	}

	public void StartSliderMovement()
	{
		moving = true;
	}

	public void StopSliderMovement()
	{
		moving = false;
	}

	// Marker back at the start and the bar at a new random place.
	public void ResetSlider()
	{
		marker = 0;
		direction = 1;
		barStart = Random.Range(0f, 1f - barSize);
		ShowMarker();

		float width = GetComponent<RectTransform>().sizeDelta.x;
		repairBar.sizeDelta = new Vector2(width * barSize, repairBar.sizeDelta.y);
		repairBar.anchoredPosition = new Vector2(width * (barStart + barSize / 2f - 0.5f), repairBar.anchoredPosition.y);
	}

	// The amount a hit repairs now: 1 inside the bar, -1 outside.
	public float DetectRepairBar()
	{
		return marker >= barStart && marker <= barStart + barSize ? 1f : -1f;
	}

	void Update()
	{
		if (!moving)
		{
			return;
		}

		marker += direction * speed * Time.deltaTime;
		// Bounces at both ends.
		if (marker >= 1f)
		{
			marker = 2f - marker;
			direction = -1;
		}
		else if (marker <= 0f)
		{
			marker = -marker;
			direction = 1;
		}
		ShowMarker();
	}

	void ShowMarker()
	{
		Slider slider = GetComponent<Slider>();
		slider.value = slider.minValue + marker * (slider.maxValue - slider.minValue);
	}
}
