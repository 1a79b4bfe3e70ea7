/*
 * Steers the guy to match its flock: each frame while alive it turns toward the side of its right
 * vector where Flocking.FlockDirection points, joining the flock on spawn and leaving it on death.
 */
using UnityEngine;

public class KTG_CoolGuy : KTG_OtherGuy {
	Flocking flocking;
	
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.COOL;
	}
	
	// Use this for initialization
	void Awake () {
		base.Awake ();
		
		flocking = GetComponent<Flocking>();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update ();
		
		if (alive) {
			// A dot within ±0.01 counts as aligned and stops turning.
			float side = Vector3.Dot(flocking.FlockDirection, transform.right);
			if (side > 0.01f) {
				TurnRight();
			} else if (side < -0.01f) {
				TurnLeft();
			} else {
				CancelTurn();
			}
		}
	}
	
	public override void Die ()
	{
		KTG_GameplayManager.instance.FlockManager.RemoveFromFlock(gameObject);
		
		base.Die ();
	}
	
	protected override void Spawned() {
		KTG_GameplayManager.instance.FlockManager.AddToFlock(gameObject);
		base.Spawned();
	}
}
