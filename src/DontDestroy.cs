/*
 * Component whose Awake hook has an empty body and performs no work.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	private void Awake()
	{
	}
}
