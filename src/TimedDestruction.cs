/*
 * Destroys its game object once delayTime, counted down at timeScale speed, reaches zero.
 */
using UnityEngine;

public class TimedDestruction : MonoBehaviour {

	public float delayTime;
	public float timeScale=1;

	void Update () {
		delayTime-=Time.deltaTime*timeScale;
		if(delayTime<=0){
			Destroy (gameObject);
		}
	}
}
