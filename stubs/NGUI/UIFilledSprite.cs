// Stand-in for NGUI 2.x UIFilledSprite (not on this machine): keeps its fill amount; draws nothing.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}
