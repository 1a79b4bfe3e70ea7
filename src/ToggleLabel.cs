using UnityEngine;

/// A two-state button face: shows labels[0] or labels[1] (e.g. sound on / muted); a click flips it.
public class ToggleLabel : MonoBehaviour
{
	public GameObject[] labels; // the two faces

	private int curLabel;

	/// Shows labels[index] and hides the other.
	public void SetLabel(int index)
	{
		curLabel = index;
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].SetActive(i == index);
		}
	}

	void OnClick()
	{
		SetLabel(curLabel == 0 ? 1 : 0);
	}
}
