/*
 * Mirrors KTG_NormalGuy: for the same half-space test on alertedBy it turns right above 0.01 and
 * left below -0.01, and goes straight when unalerted.
 */
using UnityEngine;

public class KTG_SadGuy : KTG_OtherGuy {
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.SAD;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		if (alive) {
			if (alertedBy != null) {
				float side = VectorUtility.HalfSpaceTest(transform, alertedBy.transform.position);
				if (side > 0.01f) {
					TurnRight();
				} else if (side < -0.01f) {
					TurnLeft();
				} else {
					CancelTurn();
				}
			} else {
				CancelTurn();
			}
		}
	}
}
