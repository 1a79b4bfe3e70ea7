// Stand-in for NGUI 2.x TweenColor (not on this machine): keeps its color; tweens and draws nothing.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
}
