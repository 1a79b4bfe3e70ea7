using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cool guys' flock: cool guys join when spawned and leave when they die. Held by
/// KTG_GameplayManager (its FlockManager); Flocking averages the members' headings.
/// </summary>
public class FlockManager {
	private List<GameObject> flock = new List<GameObject>();
	
	/// The objects in the flock, each once.
	public List<GameObject> Members {
		get { return flock; }
	}
	
	public void AddToFlock(GameObject member) {
		if (!flock.Contains(member)) {
			flock.Add(member);
		}
	}
	
	/// <summary>
	/// Does nothing for an object that is not in the flock, so it may be called more than once.
	/// </summary>
	public void RemoveFromFlock(GameObject member) {
		flock.Remove(member);
	}
}
