//Launch Utility Script
//*************************************************************
//Launches a with the requested upward and lateral force, and with a possible delay
//Script can tell itself to launch or wait for a tell
//*************************************************************
//Add script to object you want launched
//Change the max and min values of the forces and delay
//If you want to lanch from another script do the following: LaunchObject.SendMessage("LaunchIt")
//*************************************************************
using UnityEngine;

public class Launch : MonoBehaviour {
	private float launchTimer;
	public float upwardForceMax=5f;
	public float upwardForceMin=5f;
	
	public float lateralForceMax=3f;
	public float lateralForceMin=3f;
	
	public float launchDelayMin=0.05f;
	public float launchDelayMax=.2f;
	
	void Start () {
		
	}
	
	void OnEnable () {
		// With min and max both 0 the delay is 0, so the launch happens right away instead of
		// waiting for Update.
		launchTimer = Random.Range (launchDelayMin, launchDelayMax);
		if (launchTimer == 0) {
			LaunchIt();
		}
	}
	
	void Update () {
		//Launch self after wait
		if (launchTimer > 0) {
			launchTimer -= Time.deltaTime;
			if (launchTimer <= 0) {
				LaunchIt ();
			}
		}
	}

	public void LaunchIt () {
		// Only the lateral part comes from the random vector; its y is replaced by the upward
		// force on the next line.
		Vector3 launchVector = VectorUtility.GetRandomVectorMag (1, 0, 1, Random.Range (lateralForceMin, lateralForceMax));
		launchVector.y = Random.Range (upwardForceMin, upwardForceMax);
		// The body has to be non-kinematic or the velocity set below would not move it.
		rigidbody.isKinematic = false;
		rigidbody.velocity = launchVector;
	}
	
	public void SetLaunchDelay (float delay) {
		// Equal min and max give a fixed delay; it only takes effect on the next OnEnable.
		launchDelayMin = launchDelayMax = delay;
	}
	
	public void SetLaunchDelay (float delayMin, float delayMax) {
		launchDelayMin = delayMin;
		launchDelayMax = delayMax;
	}
}
