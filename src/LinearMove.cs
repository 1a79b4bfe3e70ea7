/*
 * Moves the object at a constant velocity each frame, either forever or, when moveDuration is
 * positive, for that long before snapping to a precomputed destination. With pingPong the
 * direction flips after each leg and the next leg lasts twice as long.
 */
using UnityEngine;

public class LinearMove : MonoBehaviour {

	public Vector3 velocity;
	public float speed;
	public bool local;
	public float moveDuration;
	
	private float moveTimer;
	private Vector3 destination;
	
	public bool pingPong;
	public bool resetOnEnable;
	
	private Vector3 origin;
	
	public float timeScale=1f;
	public float moveMod=1f;

	void Awake(){
		if(local){
			origin=transform.localPosition;
		}
		else{
			origin=transform.position;
		}
	}
	
	void OnEnable () {
		if(resetOnEnable){
			if(local){
				transform.localPosition=origin;
			}
			else{
				transform.position=origin;
			}			
		}
		// GetDestinationFromVelocity reads moveTimer, so the timer must be set first.
		if(moveDuration>0){
			moveTimer=moveDuration;
			GetDestinationFromVelocity();
		}
	}
	
	void Update () {
		if(moveDuration>0 && moveTimer<=0) return;
		
		if(local){
			transform.localPosition+=velocity*Time.deltaTime*moveMod*timeScale;
		}
		else{
			transform.position+=velocity*Time.deltaTime*moveMod*timeScale;
		}
		if(moveDuration>0){
			moveTimer-=Time.deltaTime*timeScale;
			if(moveTimer<0){
				if(local){
					transform.localPosition=destination;
				}
				else{
					transform.position=destination;
				}
				if(pingPong){
					moveMod*=-1;
					// Example: starting at x 0 with velocity (1,0,0) and duration 2, the first leg
					// ends at x 2, and the 4 s return leg ends at x -2, so later legs swing
					// between 2 and -2.
					moveTimer=moveDuration*2;
					GetDestinationFromVelocity();
				}
			}
		}		
	}
	
	public void MoveFromTo(Vector3 fromPos, Vector3 to){
		enabled=true;
		// Set after enabling, since OnEnable derives a destination from the old velocity.
		destination=to;
		
		if(local){
			transform.localPosition=fromPos;
		}
		else{
			transform.position=fromPos;
		}
		
		Vector3 dirVec=to-fromPos;
		// Duration is distance over speed, so 10 units at speed 5 gives a 2 s move.
		moveTimer=moveDuration=dirVec.magnitude/speed;
		
		velocity=dirVec.normalized*speed;
	}
	
	void GetDestinationFromVelocity(){
		if(local){
			destination=transform.localPosition+velocity*moveTimer*moveMod;
		}
		else{
			destination=transform.position+velocity*moveTimer*moveMod;
		}				
	}
}
