/*
 * Blinks a child UISprite between onColor and offColor, holding each for its own period after an
 * initial delay; a negative timer means idle.
 */
using UnityEngine;

public class SpriteColorBlink : MonoBehaviour {

	public float onPeriod;
	public float offPeriod;
	public float initialDelay;
	public Color onColor;
	public Color offColor;
	
	private bool on;
	private float blinkTimer;
	public bool preserveAlpha;
	public bool onStart;
	
	private UISprite sprite;
	
	void Start () {
		if(sprite==null){
			sprite=GetComponentInChildren<UISprite>();
		}
		blinkTimer=-1;
		if(onStart){
			Activate();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(blinkTimer>=0){
			blinkTimer-=Time.deltaTime;
			if(blinkTimer<=0){
				on=!on;
				if(on){
					// preserveAlpha copies the sprite's current alpha into the stored color, so
					// blinking changes only the RGB.
					if(preserveAlpha){
						onColor.a=sprite.color.a;	
					}
					sprite.color=onColor;
					// Adding the period instead of assigning it carries over the frame's
					// overshoot, which keeps the rhythm steady.
					blinkTimer+=onPeriod;
				}
				else{
					if(preserveAlpha){
						offColor.a=sprite.color.a;
					}
					sprite.color=offColor;
					blinkTimer+=offPeriod;
				}
			}
		}
	}
	
	public void Activate(){
		blinkTimer=initialDelay;	
	}
	
	public void Deactivate(){
		on=false;
		blinkTimer=-1;
		if(sprite){
			sprite.color=offColor;
		}
		
	}
}
