using UnityEngine;

/// <summary>
/// Gives the facing part of a guy's walk sprite name (animPrefix + GetState() + "Walk") from the
/// guy's heading on the floor: "Up" along +z, "Down" along -z, "Right" along +x, "Left" along -x.
/// It may sit on the guy or on one of its children (the sprite).
/// </summary>
public class DirectionAnimState : MonoBehaviour {
	private Transform guy;
	
	/// <summary>
	/// The axis the heading is closest to wins; a tie goes to Up/Down.
	/// </summary>
	public string GetState() {
		if (guy == null) {
			guy = FindGuy();
		}
		
		Vector3 heading = guy.forward;
		if (Mathf.Abs(heading.x) > Mathf.Abs(heading.z)) {
			if (heading.x > 0f) {
				return "Right";
			}
			return "Left";
		}
		if (heading.z >= 0f) {
			return "Up";
		}
		return "Down";
	}
	
	// The nearest KTG_Guy at or above this object; its own transform when there is none.
	Transform FindGuy() {
		Transform t = transform;
		while (t != null) {
			if (t.GetComponent<KTG_Guy>() != null) {
				return t;
			}
			t = t.parent;
		}
		return transform;
	}
}
