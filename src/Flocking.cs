using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives a cool guy the heading of its flock: the mean forward of every member of the gameplay
/// manager's FlockManager (this guy included once it has joined).
/// </summary>
public class Flocking : MonoBehaviour {
	
	/// <summary>
	/// Zero while the flock is empty. Members that have been destroyed or deactivated are left
	/// out of the mean.
	/// </summary>
	public Vector3 FlockDirection {
		get {
			List<GameObject> members = KTG_GameplayManager.instance.FlockManager.Members;
			Vector3 sum = Vector3.zero;
			int count = 0;
			for (int i = 0; i < members.Count; i++) {
				if (members[i] == null || !members[i].activeSelf) {
					continue;
				}
				sum += members[i].transform.forward;
				count++;
			}
			if (count == 0) {
				return Vector3.zero;
			}
			return sum / count;
		}
	}
}
