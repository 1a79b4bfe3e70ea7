using UnityEngine;
using System.Collections.Generic;

/// A pool of inactive clones of prefab, kept under this object, handed out by Factory.
/// Initialize is called by Factory.Initialize once prefab is set.
public class ObjectCache : MonoBehaviour
{
	public GameObject prefab;
	public int cacheSize = 10;

	private GameObject[] objects;
	private int cacheIndex; // where the search for a free clone starts
	private int numberActive; // clones handed out and not yet released
	private List<GameObject> handedOut = new List<GameObject>(); // clones in hand-out order, oldest first

	/// Makes cacheSize inactive clones of prefab as children of this object.
	public void Initialize()
	{
		objects = new GameObject[cacheSize];
		for (int i = 0; i < cacheSize; i++)
		{
			GameObject obj = Object.Instantiate(prefab) as GameObject;
			obj.SetActive(false);
			obj.transform.parent = transform;
			objects[i] = obj;
		}
		cacheIndex = 0;
		numberActive = 0;
		handedOut.Clear();
	}

	/// The next inactive clone; when every clone is in use, the oldest one is released through
	/// Factory.Destroy and handed out again.
	public GameObject GetNextObjectInCache()
	{
		GameObject obj = null;
		for (int i = 0; i < objects.Length; i++)
		{
			int index = (cacheIndex + i) % objects.Length;
			if (!objects[index].activeSelf)
			{
				obj = objects[index];
				cacheIndex = (index + 1) % objects.Length;
				break;
			}
		}

		if (obj == null)
		{
			obj = OldestInUse();
			Factory.Destroy(obj);
		}

		handedOut.Remove(obj);
		handedOut.Add(obj);
		return obj;
	}

	/// Counts clones handed out (+1) or released (-1).
	public void UpdateNumberActive(int change)
	{
		numberActive += change;
	}

	// The clone handed out longest ago that is still active.
	private GameObject OldestInUse()
	{
		for (int i = 0; i < handedOut.Count; i++)
		{
			if (handedOut[i].activeSelf)
				return handedOut[i];
		}
		return objects[cacheIndex];
	}
}
