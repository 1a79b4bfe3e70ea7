/*
 * Shakes the position by moving at a constant speed toward successive offsets around the starting
 * point, in world or local coordinates. Offsets are random within the bounds, taken along the
 * object's own axes in local mode, or alternate between the max and min bounds. When shakeDuration
 * ends or Deactivate is called, the object heads back to the start, snaps there when the return
 * time is up and disables itself; Deactivate also sends callback to target.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
	public Vector3 minShakeBounds;
	public Vector3 maxShakeBounds;
	public float shakeSpeed;
	public float shakeDuration;
	
	public float shakeIntervalTime;
	
	private Vector3 origin;
	private Vector3 curShakePoint;
	private Vector3 oldShakePoint;
	private Vector3 curVelocity;
	private float shakeTimer;
	private float shakePointTimer;
	
	private bool toMax=true;
	
	public bool shaking;
	public bool local;
	
	public bool setShakePoints;
	
	
	public string callback="ShakeCallback";
	public GameObject target;
	
	public float timeScale=1;
	
	void Start () {
		if(shaking){
			Activate();
		}
		else
		{
			enabled=false;
		}
	}
	
	void Update () {
		shakeTimer-=Time.deltaTime*timeScale;
		shakePointTimer -= Time.deltaTime*timeScale;
		if(local){
			transform.localPosition+=curVelocity*Time.deltaTime*timeScale;
		}
		else{
			transform.position+=curVelocity*Time.deltaTime*timeScale;
		}
		if(shaking){
			
			//Start Shake at the next spot
			if(shakePointTimer<=0){	
				GetNewShakePoint();	
			}
			if (shakeTimer <= 0 && shakeDuration>0) {
				Deactivate ();
			}
			
		}
		else{		
			//Start return
			if(shakePointTimer<=0){
				enabled=false;
				if(local){
					transform.localPosition=origin;
				}
				else{
					transform.position=origin;
				}
			}
		}
	}
	
	public void Activate () {
		// A shake still in flight is first snapped back to its old origin, so the new origin is
		// not captured at a displaced spot.
		if(shakePointTimer>0){
			if(local){
				transform.localPosition=origin;
			}
			else{
				transform.position=origin;
			}
		}
		shakeTimer = shakeDuration;
		if(local){
			origin=transform.localPosition;
		}
		else{
			origin=transform.position;
		}
		GetNewShakePoint();
		enabled=true;
		shaking = true;
	}
	
	public void Deactivate () {
		Vector3 retShakePoint;
		if(local){
			retShakePoint=origin-transform.localPosition;
		}
		else{
			retShakePoint=origin-transform.position;
		}
		shakePointTimer=retShakePoint.magnitude/shakeSpeed;
		curVelocity=retShakePoint.normalized*shakeSpeed;
		shaking = false;
		
		if(target){
			target.SendMessage(callback);	
		}
	}
	
	void GetNewShakePoint(){
		oldShakePoint=curShakePoint;
		
		if(local){
			if(setShakePoints){
				if(toMax){
					curShakePoint=maxShakeBounds;
				}
				else{
					curShakePoint=minShakeBounds;
				}	
				toMax=!toMax;
			}				
			else{
				curShakePoint=transform.right*Random.Range(minShakeBounds.x,maxShakeBounds.x);
				curShakePoint+=transform.up*Random.Range(minShakeBounds.y,maxShakeBounds.y);
				curShakePoint+=transform.forward*Random.Range(minShakeBounds.z,maxShakeBounds.z);	
			}
		}
		else{
			if(setShakePoints){
				
				if(toMax){
					curShakePoint=maxShakeBounds;
				}
				else{
					curShakePoint=minShakeBounds;
				}	
				toMax=!toMax;
			}	
			else{
				curShakePoint.x=Random.Range(minShakeBounds.x,maxShakeBounds.x);
				curShakePoint.y=Random.Range(minShakeBounds.y,maxShakeBounds.y);
				curShakePoint.z=Random.Range(minShakeBounds.z,maxShakeBounds.z);
			}
		}
		if(shakeIntervalTime>0){
			if(local){
				// With an interval set, speed is recomputed so each leg takes exactly
				// shakeIntervalTime, so 0.5 units in 0.1 s gives speed 5; shakeSpeed keeps this
				// new value.
				shakeSpeed=(transform.localPosition-(origin+curShakePoint)).magnitude/shakeIntervalTime;	
			}
			else{
				shakeSpeed=(transform.position-(origin+curShakePoint)).magnitude/shakeIntervalTime;
			}
			shakePointTimer=shakeIntervalTime;
		}
		else{
			// Without an interval, the timer uses the offset's length, which is the distance from
			// the origin and not from the current position.
			shakePointTimer=curShakePoint.magnitude/shakeSpeed;
		}
		// Offsets are relative until this point; adding origin turns them into the target point.
		curShakePoint+=origin;
		if(local){
			curVelocity=(curShakePoint-transform.localPosition).normalized*shakeSpeed;	
		}
		else{
			curVelocity=(curShakePoint-transform.position).normalized*shakeSpeed;
		}
	}
}
