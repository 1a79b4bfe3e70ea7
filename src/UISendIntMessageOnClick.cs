using UnityEngine;

/// On click, sends functionName with valueToSend to target (a menu's OptionSelected(int),
/// DD_BoostMenu.BoostPressed(int)...).
public class UISendIntMessageOnClick : MonoBehaviour
{
	public GameObject target;
	public int valueToSend;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName, valueToSend);
	}
}
