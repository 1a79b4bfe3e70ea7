/*
 * Keeps one object of a set active and switches by index under a priority rule: a new selection is
 * refused while the current object is active and has a higher priority. Missing or too short
 * priorities are replaced with all zeros in Awake, so equal priorities never block a switch.
 */
using UnityEngine;

public class ObjectSelector : MonoBehaviour {

	public GameObject[] objects;
	public int[] priorities;

	private int curSelected;

	void Awake () {
		if (priorities == null || priorities.Length < objects.Length) {
			priorities = new int[objects.Length];
		}
		Select (curSelected);
	}

	public void Select (int index) {
		if (objects == null || index >= objects.Length) {
			return;
		}

		//If you have a higher priority are selected, don't do anything
		if (priorities[curSelected] > priorities[index] && objects[curSelected].activeSelf) {
			return;
		}

		for (int i = 0; i < objects.Length; i++) {
			objects[i].SetActive (index == i);
		}
		curSelected = index;
	}

	public void DeactivateAll () {
		for (int i = 0; i < objects.Length; i++) {
			objects[i].SetActive (false);
		}
	}

	public GameObject GetSelectedObject () {
		return objects[curSelected];
	}

	public bool GetAnyActive () {
		for (int i = 0; i < objects.Length; i++) {
			if (objects[i].activeSelf) {
				return true;
			}
		}
		return false;
	}
}
