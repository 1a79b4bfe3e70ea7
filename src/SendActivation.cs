/*
 * Activates the targets when this component is enabled and deactivates them when it is disabled;
 * invert reverses both.
 */
using UnityEngine;

public class SendActivation : MonoBehaviour {
	
	public GameObject[] targets;
	public bool invert;
	
	void OnEnable () {
		for(int i=0;i<targets.Length;i++){
			targets[i].SetActive(!invert);	
		}
	}
	
	void OnDisable () {
		for(int i=0;i<targets.Length;i++){
				targets[i].SetActive(invert);	
		}
	}
}
