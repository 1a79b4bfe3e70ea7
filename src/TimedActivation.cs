using UnityEngine;

public class TimedActivation : MonoBehaviour {

	public float timeDelay;
	
	public string message="Activated";
	public GameObject target;
	
	public bool setActive=true;
	public bool setActivationOnEnable;
	
	private float timer;
	private bool fired; // set once the delay has passed, cleared by Reset

	public float Timer
	{
		get{return timer;}
		set{timer=value;}
	}
	void Awake () {
	}

	void Update () {
		if(timer>0){
			timer-=Time.deltaTime;			
		}
		// Once the delay has passed this fires once; Reset (on enable) arms it again.
		if(timer<=0 && !fired){
			fired=true;
			gameObject.SetActive(setActive);
			if(target!=null)
			{
				target.SendMessage(message,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnEnable () {
		Reset ();
		if(setActivationOnEnable){
			// With setActivationOnEnable the object is first set to the opposite state; when that
			// deactivates it, the countdown never runs.
			gameObject.SetActive(!setActive);
		}
	}
	
	public void Reset () {
		timer=timeDelay;
		fired=false;
	}

	public float GetTimeElapsed () {
		return timeDelay - timer;
	}

	public void SetActivationTime (float time) {
		timer=timeDelay = time;
	}

	public float GetLerpTime () {
		// This goes from 0 to 1 over the delay; a delay of 0 divides by zero.
		return 1f - (timer / timeDelay);
	}
}
