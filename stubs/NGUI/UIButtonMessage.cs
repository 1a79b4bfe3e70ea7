// Stand-in for NGUI 2.x UIButtonMessage (not on this machine): forwards a tap on its object to a target as a named message.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	// Receiver of the message; null means this button's own object.
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	// Sent by the player's click command after OnPress(true) and OnPress(false).
	void OnClick()
	{
		if (trigger == Trigger.OnClick)
			Send();
	}

	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
			Send();
	}

	// The message goes without an argument, so receivers declared with no parameters work.
	// A disabled forwarder sends nothing.
	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
