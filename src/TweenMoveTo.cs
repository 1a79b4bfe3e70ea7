/*
 * Tweens the object toward destination with iTween MoveTo, optionally on enable, and puts it back
 * at its Awake position when disabled. In oneShot mode a timer sized to the tween stops it when it
 * ends; the position is then reset unless resetOnActivate is set, in which case the reset comes at
 * the next Activate instead.
 */
using UnityEngine;

public class TweenMoveTo : MonoBehaviour {
	public string tweenName = "TweenMoveTo";
	public Vector3 destination;
	public float time=1;
	public iTween.LoopType loopType;
	public iTween.EaseType easeType=iTween.EaseType.linear;
	public float delay;
	
	public string message="MoveToComplete";
	public GameObject target;

	public bool onStart;
	public bool oneShot;
	public bool local;
	
	public bool resetOnActivate;
	
	private Vector3 originPoint;

	private float timer;

	void Awake () {
		if(local){
			originPoint=transform.localPosition;
		}
		else{
			originPoint=transform.position;
		}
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
		if(local){
			transform.localPosition=originPoint;
		}
		else{
			transform.position=originPoint;
		}
	}

	// Update is called once per frame
	void Update () {
		if(timer>0){
			timer-=Time.deltaTime;
			if(timer<0){
				iTween.StopByName(gameObject,tweenName);
				if(!resetOnActivate){
					if(local){
						transform.localPosition=originPoint;
					}
					else{
						transform.position=originPoint;
					}
				}
			}
		}
	}

	public void Activate(){
		if(oneShot){
			timer=time;
			// The timer covers the delay plus one pass, or two passes for ping-pong, so time 2
			// with delay 1 gives 5 s.
			if(loopType==iTween.LoopType.pingPong){
				timer*=2;
			}
			timer+=delay;
		}
		if(resetOnActivate){
			if(local){
				transform.localPosition=originPoint;
			}
			else{
				transform.position=originPoint;
			}
		}
		iTween.MoveTo(gameObject, iTween.Hash("position",destination, "time",time, "easetype",easeType,"looptype",loopType, "delay", delay, "islocal", local,"name",tweenName));
	}
}
