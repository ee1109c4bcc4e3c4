/*
 * Keeps the first awakened instance; later duplicates destroy their GameObject.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour 
{
	public static CloudManager Instance { get; private set; }

	private void Awake()
	{
		if (Instance == null)
			Instance = this;
		else
			Destroy(gameObject);
	}
}
