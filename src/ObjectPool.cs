using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab (loaded by ObjectLoader.LoadOtherObject) kept inactive until handed out,
/// so coins and pop-up texts are reused instead of created on every hit.
/// </summary>
public class ObjectPool
{
	GameObject prefab;
	bool expandable;
	List<GameObject> pooled = new List<GameObject>();

	public ObjectPool(string prefabName, Transform parent, int size, bool expandable)
	{
		prefab = ObjectLoader.LoadOtherObject(prefabName);
		this.expandable = expandable;
		for (int i = 0; i < size; i++)
		{
			CreateObject(parent);
		}
	}

	GameObject CreateObject(Transform parent)
	{
		GameObject obj = Object.Instantiate(prefab, parent, false);
		obj.SetActive(false);
		pooled.Add(obj);
		return obj;
	}

	/// <summary>
	/// An inactive copy, moved under parent at the prefab's local position and activated; a new
	/// copy when all are in use and the pool is expandable, else null.
	/// </summary>
	public GameObject GetPooledObject(Transform parent)
	{
		// Copies destroyed elsewhere leave the pool.
		pooled.RemoveAll(x => x == null);
		GameObject obj = pooled.Find(x => !x.activeSelf);
		if (obj == null)
		{
			if (!expandable)
				return null;
			obj = CreateObject(parent);
		}
		obj.transform.SetParent(parent, false);
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Every pooled copy goes back to inactive.
	/// </summary>
	public void Reset()
	{
		pooled.RemoveAll(x => x == null);
		foreach (GameObject obj in pooled)
		{
			obj.SetActive(false);
		}
	}
}
