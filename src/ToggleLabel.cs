using UnityEngine;

/// A two-state button face: shows labels[0] or labels[1] (e.g. sound on / muted); a click flips it.
public class ToggleLabel : MonoBehaviour
{
	public GameObject[] labels; // the two faces

	private int curLabel;

	/// Shows label l and hides the other.
	public void SetLabel(int l)
	{
		curLabel = l;
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].SetActive(i == l);
		}
	}

	void OnClick()
	{
		SetLabel(curLabel == 0 ? 1 : 0);
	}
}
