/*
 * While alerted, steers by which side KTG_GameplayManager.instance.thisGuy lies on rather than the
 * alerter, and its Dispenser runs only while alive and alerted.
 */
using UnityEngine;

public class KTG_RichGuy : KTG_OtherGuy {
	Dispenser dispenser;
	
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.RICH;
	}
	
	// Use this for initialization
	protected void Awake () {
		dispenser = GetComponentInChildren<Dispenser>();
		base.Awake ();
	}
	
	// Use this for initialization
	protected void Start () {
		dispenser.enabled = false;
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		if (alive) {
			if (alertedBy != null) {
				float side = VectorUtility.HalfSpaceTest(transform, KTG_GameplayManager.instance.thisGuy.transform.position);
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
		
		// Set every frame, so it also switches off right after death or once the alert fades.
		dispenser.enabled = alive && alertedBy != null;
	}
	
	public override void Die ()
	{
		dispenser.enabled = false;
		base.Die ();
	}
	
	public override void Alert (GameObject alerter)
	{
		if (!alive) {
			return;
		}
		
		// Unlike the base, a null alert only sets alertTimer to alertFade, and a new alerter
		// leaves a running fade in place, so that fade can still clear it.
		if (alerter != null) {
			alertedBy = alerter;
		} else {
			alertTimer = alertFade;
		}
	}
}
