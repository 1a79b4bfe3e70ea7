/*
 * Plays an iTween MoveFrom on the object, starting at destination and returning to where the
 * object is, driven by time or, when time is not positive, by speed. The origin captured in Awake
 * is restored whenever the object is disabled. In oneShot mode it is also restored when a timer
 * covering the tween's length runs out.
 */
using UnityEngine;

public class TweenMoveFrom : MonoBehaviour {
	public string tweenName = "TweenMoveFrom";
	public Vector3 destination;
	public float time=1;
	public float speed;
	public iTween.LoopType loopType;
	public iTween.EaseType easeType=iTween.EaseType.linear;
	public float delay;
	
	public GameObject onCompleteTarget;
	public string onComplete;

	public bool onStart;
	public bool oneShot;
	public bool local;

	private Vector3 originPoint;
	private float timer;
	
	// Use this for initialization
	void Awake () {
		if(local){
			originPoint=transform.localPosition;
		}
		else{
			originPoint=transform.position;
		}
	}
	void Start () {

	}

	void OnEnable () {
		if(onStart){
			Activate();
		}
	}

	void OnDisable () {
		// Stopping by name leaves any other tweens on the object running.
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
				if(local){
					transform.localPosition=originPoint;
				}
				else{
					transform.position=originPoint;
				}
			}
		}
	}
	
	public void Activate(){
		if(oneShot){
			timer=time;
			if(loopType==iTween.LoopType.pingPong){
				// A ping-pong loop covers the path twice, so time 1 with delay 0.5 gives a 2.5 s
				// timer.
				timer*=2;
			}
			timer+=delay;
		}
		// Time takes precedence; speed is used only when time is zero or negative.
		if(time>0){
			if(onCompleteTarget){
				iTween.MoveFrom(gameObject, iTween.Hash("position",destination, "time",time, "easetype",easeType,"looptype",loopType, "delay", delay, "islocal", local,"oncompletetarget",onCompleteTarget,"oncomplete",onComplete,"name",tweenName));	
			}
			else{
				iTween.MoveFrom(gameObject, iTween.Hash("position",destination, "time",time, "easetype",easeType,"looptype",loopType, "delay", delay, "islocal", local,"name",tweenName));
			}
		}
		else if(speed>0){
			if(onCompleteTarget){
				iTween.MoveFrom(gameObject, iTween.Hash("position",destination,"speed",speed, "easetype",easeType,"looptype",loopType, "delay", delay, "islocal", local,"oncompletetarget",onCompleteTarget,"oncomplete",onComplete,"name",tweenName));	
			}
			else{
				iTween.MoveFrom(gameObject, iTween.Hash("position",destination,"speed",speed, "easetype",easeType,"looptype",loopType, "delay", delay, "islocal", local,"name",tweenName));
			}
		}
	}	
}
