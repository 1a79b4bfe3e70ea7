// Stand-in for NGUI 2.x UICamera (not on this machine): keeps its input switches; taps are sent by the player's click command.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;

	// The Camera on the object of the first active UICamera found; null if there is none.
	public static Camera mainCamera
	{
		get
		{
			UICamera ui = Object.FindObjectOfType(typeof(UICamera)) as UICamera;
			if (ui == null)
				return null;
			return ui.GetComponent<Camera>();
		}
	}
}
