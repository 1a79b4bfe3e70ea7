//Look at utility script
//*************************************************************
//Makes the gameobject look at the target which can be any transform
//*************************************************************
using UnityEngine;

public class LookAt : MonoBehaviour {
	public Transform target;
	public bool lockX;
	public bool lockY;
	public bool lockZ;
	public float lerpScale;
	public bool invert;
	
	public float minThreshold=.001f;
	
	public Vector3 upVector = Vector3.up;
	
	private Transform mTrans;
	
	void Start () {
		mTrans = transform;
	}
	
	/// <summary>
	/// This runs in LateUpdate, after every Update, so it sees where the object and target ended up
	/// this frame.
	/// </summary>
	void LateUpdate () {
		if (target != null) {
			Vector3 lookDirection;
			
			if(invert){
				lookDirection=mTrans.position-target.position;
			}
			else{
				lookDirection = target.position - mTrans.position;
			}
			// Zeroing an axis keeps the facing in a plane; locking y, for instance, turns the
			// object only about the vertical.
			if(lockX){
				lookDirection.x=0;
			}
			if(lockY){
				lookDirection.y=0;
			}
			if(lockZ){
				lookDirection.z=0;
			}
			// Length is taken before normalizing so that minThreshold can skip the rotation when
			// the target sits on the object and the direction would be zero.
			float dist=lookDirection.magnitude;
			lookDirection.Normalize();
			
			if(dist>minThreshold){
				if (lerpScale == 0f) {
					mTrans.rotation = Quaternion.LookRotation(lookDirection, upVector);
				}
				else {
					// Blends the current forward toward the target direction by lerpScale times
					// frame time, so 5 at 0.02 s moves 10% of the way each frame.
					mTrans.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward,lookDirection, lerpScale*Time.deltaTime), upVector);
				}
			}
		}
	}
}
