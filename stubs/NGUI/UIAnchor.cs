// Stand-in for NGUI 2.x UIAnchor (not on this machine): there is no screen to anchor to, so Update does nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	// Public because scripts call it directly (ObjectConveyor.Start).
	public void Update()
	{
	}
}
