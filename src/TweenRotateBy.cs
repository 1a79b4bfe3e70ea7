/*
 * Rotates the object by rotateVec per second for time seconds, through a coroutine started in
 * Start when onStart is set.
 */
using UnityEngine;
using System.Collections;

public class TweenRotateBy : MonoBehaviour {
	
	public Vector3 rotateVec;
	public bool onStart;
	public bool localSpace;
	public float time;
	private float curTime;
	
	void Start () {
		if(onStart){
			curTime=Time.time;
			StartCoroutine("Rotate");
		}
	}
	
	void Update () {
		
	}
	
	IEnumerator Rotate(){
		float timer=time;
		while(timer>0){
			if(localSpace){
				transform.Rotate(rotateVec*(Time.time-curTime),Space.Self);	
			}
			else{
				transform.Rotate(rotateVec*(Time.time-curTime),Space.World);	
			}
			curTime=Time.time;
			yield return null;
			// The frame's elapsed time is subtracted after the yield, which is the same span the
			// next rotation step uses.
			timer-=Time.time-curTime;
		}
	}
}
