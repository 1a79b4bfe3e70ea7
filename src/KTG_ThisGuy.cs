using UnityEngine;

/// <summary>
/// The player's guy. Steering (TurnLeft, TurnRight, CancelTurn) comes from KTG_Guy; the game modes
/// make it faster and turn harder each time That Guy is knifed.
/// </summary>
public class KTG_ThisGuy : KTG_Guy {
	
	/// <summary>
	/// Raises maxSpeed by amount, never above max.
	/// </summary>
	public void AddSpeed(float amount, float max) {
		maxSpeed += amount;
		if (maxSpeed > max) {
			maxSpeed = max;
		}
	}
	
	/// <summary>
	/// Raises both the turn rate (maxRotation) and the turn acceleration (rotationAccelRate) by
	/// amount, capped at maxTurn and maxTurnAccel.
	/// </summary>
	public void AddTurnSpeed(float amount, float maxTurn, float maxTurnAccel) {
		maxRotation += amount;
		if (maxRotation > maxTurn) {
			maxRotation = maxTurn;
		}
		rotationAccelRate += amount;
		if (rotationAccelRate > maxTurnAccel) {
			rotationAccelRate = maxTurnAccel;
		}
	}
}
