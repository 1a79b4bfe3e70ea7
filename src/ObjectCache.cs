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
			GameObject clone = Object.Instantiate(prefab) as GameObject;
			clone.SetActive(false);
			clone.transform.parent = transform;
			objects[i] = clone;
		}
		cacheIndex = 0;
		numberActive = 0;
		handedOut.Clear();
	}

	/// The next inactive clone; when every clone is in use, the oldest one is released through
	/// Factory.Destroy and handed out again.
	public GameObject GetNextObjectInCache()
	{
		GameObject clone = null;
		for (int i = 0; i < objects.Length; i++)
		{
			int index = (cacheIndex + i) % objects.Length;
			if (!objects[index].activeSelf)
			{
				clone = objects[index];
				cacheIndex = (index + 1) % objects.Length;
				break;
			}
		}

		if (clone == null)
		{
			clone = OldestInUse();
			Factory.Destroy(clone);
		}

		handedOut.Remove(clone);
		handedOut.Add(clone);
		return clone;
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
