// Stand-in for NGUI 2.x UIWidget (not on this machine): keeps its color and depth; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	// Public fields, as a scene sets them and Instantiate copies them.
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;

	// Sizing to the art does nothing here: there is no art.
	public virtual void MakePixelPerfect()
	{
	}
}
