using UnityEngine;

/// <summary>
/// A one-shot timer: Activate starts it, and when time has run out it sends Spawned to its own
/// object (the only way a spawning guy becomes hittable). Disabling it freezes the countdown.
/// </summary>
public class Cooldown : MonoBehaviour {
	/// Seconds from Activate to Spawned.
	public float time = 1f;
	
	private float timer;
	private bool running;
	
	/// <summary>
	/// Starts the countdown from the full time; calling it again restarts it.
	/// </summary>
	public void Activate() {
		timer = time;
		running = true;
	}
	
	void Update () {
		if (!running) {
			return;
		}
		
		timer -= Time.deltaTime;
		if (timer <= 0f) {
			// Stopped before the message, so it is sent once per Activate.
			running = false;
			gameObject.SendMessage("Spawned");
		}
	}
}
