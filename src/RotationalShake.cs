/*
 * Shakes the rotation by turning at shakeSpeed toward random offsets from the starting rotation,
 * picking a new offset when the time to reach the current one runs out. After shakeDuration, or
 * when Deactivate is called, it turns back toward the start, then disables itself and snaps
 * exactly back. A shakeDuration of zero or less shakes until Deactivate.
 */
using UnityEngine;

public class RotationalShake : MonoBehaviour {

	public Vector3 minShakeBounds;
	public Vector3 maxShakeBounds;
	public float shakeSpeed;
	public float shakeDuration;

	private Quaternion origin;
	private Vector3 curShakePoint;
	private Vector3 curVelocity;
	private float shakeTimer;
	private float shakePointTimer;
	
	public bool shaking;
	public float timeScale=1;

	void Start () {
		origin=transform.rotation;
		if (shaking) {
			Activate ();
		}
	}

	void Update () {
		shakeTimer-=Time.deltaTime*timeScale;
		shakePointTimer -= Time.deltaTime*timeScale;
		transform.Rotate(curVelocity*Time.deltaTime*timeScale);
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
				// Cleared so a shake stopped early by Deactivate does not block later Activates.
				shakeTimer=0;
				transform.rotation=origin;
			}
		}
	}

	public void Activate () {
		// Ignored while a timed shake is still running, so repeated calls neither restart it nor
		// recapture origin mid-shake.
		if(shakeTimer>0){return;}
		shakeTimer = shakeDuration;
		origin=transform.rotation;
		GetNewShakePoint();
		enabled=true;
		shaking = true;
	}

	public void Deactivate () {
 		Vector3 retShakePoint=origin.eulerAngles-transform.rotation.eulerAngles;
		shakePointTimer=retShakePoint.magnitude/shakeSpeed;
		curVelocity=retShakePoint.normalized*shakeSpeed;
		shaking = false;
	}

	void GetNewShakePoint(){
		curShakePoint.x=Random.Range(minShakeBounds.x,maxShakeBounds.x);
		curShakePoint.y=Random.Range(minShakeBounds.y,maxShakeBounds.y);
		curShakePoint.z=Random.Range(minShakeBounds.z,maxShakeBounds.z);

		// Travel time is the offset's length over speed, so 6 degrees at 30 per second gives 0.2
		// s.
		shakePointTimer=curShakePoint.magnitude/shakeSpeed;
		curShakePoint+=origin.eulerAngles;
		curVelocity=(curShakePoint-transform.rotation.eulerAngles).normalized*shakeSpeed;
	}
}
