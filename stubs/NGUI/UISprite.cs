// Stand-in for NGUI 2.x UISprite (not on this machine): keeps its sprite name; draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
}
