/*
 * Spins the object each frame at a random rate per axis, rolled between minSpin and maxSpin in
 * Activate. In loop mode each new roll also reverses direction and adds the angle needed to drift
 * back toward the starting rotation over a random duration; otherwise randClockWise may flip the
 * sign. Deactivate stops the spin and restores the starting rotation.
 */
using UnityEngine;

public class RandomSpin : MonoBehaviour {
	
	public Vector3 minSpin;
	public Vector3 maxSpin;
	
	public bool randClockWise;
	public bool onStart;
	public bool localSpace;
	
	private Quaternion origin;
	private Vector3 spinVec;
	
	public float minSpinDuration;
	public float maxSpinDuration;
	
	public bool loop;
	
	private float spinTimer;
	
	private float spinMod=1;
	
	public float timeScale=1;
	
	// Use this for initialization
	void Awake () {
		origin=transform.rotation;

	}
	
	// Use this for initialization
	void Start () {
		if(!onStart){
			Deactivate();
		}
	}

	void OnEnable(){
		if(onStart){
			Activate();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(localSpace){
			transform.Rotate(spinVec*Time.deltaTime*timeScale,Space.Self);	
		}
		else{
			transform.Rotate(spinVec*Time.deltaTime*timeScale,Space.World);	
		}
		
		if(loop){
			spinTimer-=Time.deltaTime*timeScale;
			if(spinTimer<=0){
				Activate();	
			}			
		}
	}
	
	public void Activate(){
		enabled=true;
		
		spinVec.x=Random.Range(minSpin.x,maxSpin.x);
		spinVec.y=Random.Range(minSpin.y,maxSpin.y);
		spinVec.z=Random.Range(minSpin.z,maxSpin.z);
		if(loop){
			float spinDuration=Random.Range(minSpinDuration,maxSpinDuration);
			spinTimer=spinDuration;
			
			spinMod*=-1;
			spinVec*=spinMod;
			
			// The angle gap to the origin is added to the roll, and the sum is then divided by the
			// duration, so a roll of 40 plus a gap of 20 over 2 s spins at 30 degrees per second.
			Vector3 spinDifferential=origin.eulerAngles-transform.eulerAngles;
			spinDifferential=VectorUtility.NormalizeAngle(spinDifferential);
			spinVec+=spinDifferential;
			spinVec/=spinDuration;
		}
		else if(randClockWise){
			if(Random.Range(0,2)%2==0){
				spinMod=-1;
			}
			else{
				spinMod=1;
			}
			spinVec*=spinMod;
		}
	}
	
	public void Deactivate(){
		enabled=false;
		transform.rotation=origin;
	}
}
