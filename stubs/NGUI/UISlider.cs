// Stand-in for NGUI 2.x UISlider (not on this machine): keeps its value; a player's change is reported to eventReceiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	// 0..1. Scripts set it directly (no notification, as when a menu shows the stored volume).
	public float sliderValue = 1f;

	// Who hears a player's change: functionName is sent with the new value (a receiver with no
	// parameters works too). No receiver means this slider's own object.
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	// The player moves the slider: the value is clamped to 0..1, stored and reported.
	public void Set(float value)
	{
		if (value < 0f) value = 0f;
		if (value > 1f) value = 1f;
		sliderValue = value;
		if (string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, sliderValue, SendMessageOptions.DontRequireReceiver);
	}
}
