// Stand-in for NGUI 2.x UIDragCamera (not on this machine): keeps the camera it would drag; nothing is dragged.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
