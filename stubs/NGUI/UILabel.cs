// Stand-in for NGUI 2.x UILabel (not on this machine): keeps its text; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}
