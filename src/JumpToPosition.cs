/*
 * Teleports the object to jumpPoint whenever it comes within buffer of triggerPoint, comparing
 * local or world positions as local selects.
 */
using UnityEngine;

public class JumpToPosition : MonoBehaviour {
	public Vector3 triggerPoint;
	public Vector3 jumpPoint;
	public bool local;
	//Adds tolerance around the trigger point
	public float buffer=.1f;

	void Update () {
		if(local)
		{
			if ((transform.localPosition - triggerPoint).magnitude < buffer) {
				transform.localPosition = jumpPoint;
			}
		}
		else
		{
			if ((transform.position - triggerPoint).magnitude < buffer) {
				transform.position = jumpPoint;
			}
		}
	}
}
