/*
 * Scales the object toward scale with iTween ScaleTo, optionally whenever it is enabled. It
 * restores the scale captured in Awake when disabled or, in oneShot mode, once a timer covering
 * the tween's delay and length has run out.
 */
using UnityEngine;

public class TweenScaleTo : MonoBehaviour {
	public string tweenName = "TweenScaleTo";
	public Vector3 scale=Vector3.one;
	public float time=1;
	public iTween.LoopType loopType;
	public iTween.EaseType easeType=iTween.EaseType.linear;
	public float delay;
	public bool onStart;
	public bool oneShot;
	
	private Vector3 originScale;
	
	private float timer;
	
	void Awake () {
		originScale=transform.localScale;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		if(onStart){
			Activate();
		}
	}
	
	void OnDisable () {
		iTween.StopByName(gameObject,tweenName);
		transform.localScale=originScale;
	}
	
	// Update is called once per frame
	void Update () {
		if(timer>0){
			timer-=Time.deltaTime;			
			if(timer<0){
				iTween.StopByName(gameObject,tweenName);
				transform.localScale=originScale;
			}
		}
	}
	
	public void Activate(){
		if(oneShot){
			timer=time;
			if(loopType==iTween.LoopType.pingPong){
				timer*=2;
			}
			timer+=delay;
		}
		// The tween is named so that OnDisable and the timer stop only this one.
		iTween.ScaleTo(gameObject, iTween.Hash("scale",scale, "time",time, "easetype",easeType,"looptype",loopType, "delay", delay,"name",tweenName));
	}	
}
