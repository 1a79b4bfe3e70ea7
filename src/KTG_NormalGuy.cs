/*
 * Steers while alive by which side of its half-space alertedBy lies on, turning left for a test
 * above 0.01, right below -0.01, else straight.
 */
using UnityEngine;

public class KTG_NormalGuy : KTG_OtherGuy {
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.NORMAL;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		if (alive) {
			if (alertedBy != null) {
				float side = VectorUtility.HalfSpaceTest(transform, alertedBy.transform.position);
				if (side > 0.01f) {
					TurnLeft();
				} else if (side < -0.01f) {
					TurnRight();
				} else {
					CancelTurn();
				}
			} else {
				CancelTurn();
			}
		}
	}
}
