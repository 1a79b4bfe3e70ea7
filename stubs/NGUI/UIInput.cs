// Stand-in for NGUI 2.x UIInput (not on this machine): text lives in its label; a typed line is submitted to eventReceiver.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The label that shows the typed text; scripts may swap it (KTG_HighScoreMenu does).
	public UILabel label;
	// Typing reaches the field only while it is selected.
	public bool selected;
	// Who hears a submitted line: functionName is sent with the text. No receiver means this
	// input's own object.
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";

	// The label's text when there is a label, kept in step with it.
	public string text
	{
		get { return label != null ? label.text : mText; }
		set
		{
			mText = value == null ? "" : value;
			if (label != null)
				label.text = mText;
		}
	}

	// The player types a line and presses Return. Does nothing and returns false when the field
	// is not selected (nothing would have the keyboard); otherwise sets the text, sends
	// functionName(text) and returns true.
	public bool Submit(string typed)
	{
		if (!selected)
		{
			Debug.Log("UIInput " + name + ": not selected, typing ignored");
			return false;
		}
		text = typed;
		if (!string.IsNullOrEmpty(functionName))
		{
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}
}
