/*
 * Hands its object to Factory.Destroy after a scaled countdown, and restores the countdown each
 * time the object is enabled again.
 */
using UnityEngine;

public class TimedFactoryDestruction : MonoBehaviour {

	public float delayTime;
	private float originalDelayTime;
	public float timeScale=1;
	public bool fallbackDestroy=true;

	void Awake () {
		originalDelayTime = delayTime;
	}

	void OnEnable () {
		delayTime = originalDelayTime;
	}

	void Update () {
		delayTime-=Time.deltaTime*timeScale;
		if(delayTime<=0){
				Factory.Destroy(gameObject,fallbackDestroy);
		}
	}


	public void SetDestructionTime (float time) {
		originalDelayTime = delayTime = time;
	}

	public float GetLerpTime () {
		// Fraction of the countdown that has passed, from 0 when enabled to 1 at destruction.
		return 1f - (delayTime / originalDelayTime);
	}
}
