// Stand-in for NGUI 2.x UIDraggableCamera (not on this machine): a marker component; nothing is dragged.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
}
