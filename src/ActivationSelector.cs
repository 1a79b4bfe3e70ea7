using UnityEngine;

/// Shows one of selectionObjects at a time (the others inactive), without tweens.
public class ActivationSelector : MonoBehaviour
{
	public GameObject[] selectionObjects;
	public int curSelected;

	/// Activates selectionObjects[s] and deactivates the others.
	public void SetSelected(int s)
	{
		curSelected = s;
		for (int i = 0; i < selectionObjects.Length; i++)
		{
			selectionObjects[i].SetActive(i == s);
		}
	}

	/// Moves the selection by shift, wrapping at both ends.
	public void ShiftSelection(int shift)
	{
		int n = selectionObjects.Length;
		SetSelected((((curSelected + shift) % n) + n) % n);
	}
}
