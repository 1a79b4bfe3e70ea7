/*
 * Wanders in random turns: each turn lasts a random time in [minTurnDuration, maxTurnDuration],
 * counted at currentTimeScale, after which GetNewTurn picks straight, a reversal or a fresh random
 * side.
 */
using UnityEngine;

public class KTG_ManicGuy : KTG_OtherGuy {
	public float minTurnDuration;
	public float maxTurnDuration;
	public float straightChance;
	
	float turnTimer;
	
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.MANIC;
	}
	
	// Use this for initialization
	void Start () {
		GetNewTurn();
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
		if (alive && turnTimer > 0f) {
			turnTimer -= Time.deltaTime * currentTimeScale;
			
			if (turnTimer <= 0f) {
				GetNewTurn();
			} else if (curRotationRate >= startingRotation) {
				TurnRight();
			} else if (curRotationRate <= -startingRotation) {
				TurnLeft();
			} 
		}
		
		base.Update ();
	}
	
	void GetNewTurn() {
		turnTimer = Random.Range (minTurnDuration, maxTurnDuration);
		if (Random.Range (0f, 1f) < straightChance) {
			CancelTurn();
		} else if(curRotationRate >= startingRotation) {
			TurnLeft();
		} else if (curRotationRate <= -startingRotation) {
			TurnRight();
		} else if (Random.Range(0, 2) == 1) {
			TurnLeft ();
		} else {
			TurnRight();
		}
	}
}
