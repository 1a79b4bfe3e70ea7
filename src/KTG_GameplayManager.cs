using UnityEngine;

/// <summary>
/// The KTG gameplay scene's manager, in the style of DD_GameplayManager: a static instance plus
/// static accessors. It holds This Guy, the death effect prefabs, the flock, the score, the swarm
/// state and the guy limit; it handles kills (KnifedAGuy), the dash and the pause.
/// </summary>
public class KTG_GameplayManager : MonoBehaviour {
	public enum CauseOfDeath {
		THIS_GUY,
		KNIFE,
		IMPOSTER,
		SHOCKWAVE,
		EXPLOSION,
		YIN_YANG
	}
	
	public static KTG_GameplayManager instance;
	
	public KTG_ThisGuy thisGuy;
	/// The scene's game mode; found by type in Awake when not set.
	public KTG_GameMode mode;
	/// Shown while paused; the scene holds it hidden.
	public GameObject pauseMenu;
	
	// Death effect prefabs, cloned by KTG_OtherGuy
	public GameObject throwingKnifeEffect;
	public GameObject yinYangEffect;
	public GameObject shockwaveEffect;
	
	/// Sum of the point values of the guys killed this game.
	public int baseScore;
	
	private FlockManager flockManager;
	
	private KTG_OtherGuy.GuyType curSwarm = KTG_OtherGuy.GuyType.OTHER;
	private float swarmTimer;
	
	private int guyLimit;
	
	private bool paused;
	
	#region Accessors
	public static KTG_ThisGuy ThisGuy {
		get { return instance.thisGuy; }
	}
	
	/// <summary>
	/// The type of the swarm under way; OTHER while no swarm runs.
	/// </summary>
	public static KTG_OtherGuy.GuyType CurSwarm {
		get { return instance.curSwarm; }
	}
	
	public static float SwarmTimer {
		get { return instance.swarmTimer; }
		set { instance.swarmTimer = value; }
	}
	
	public FlockManager FlockManager {
		get { return flockManager; }
	}
	#endregion
	
	#region Monobehaviours
	void Awake () {
		// Only the first manager becomes the static instance; a destroyed one counts as null, so
		// the next gameplay scene's manager takes over.
		if (instance == null) {
			instance = this;
		}
		if (mode == null) {
			mode = (KTG_GameMode)FindObjectOfType(typeof(KTG_GameMode));
		}
		flockManager = new FlockManager();
		
		if (mode != null) {
			guyLimit = mode.startGuysLimit;
		}
	}
	
	void Start () {
		if (pauseMenu != null) {
			pauseMenu.SetActive(false);
		}
	}
	
	void Update () {
		// Runs while paused too (Update is not scaled), so Escape also resumes.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			PauseToggle();
		}
	}
	#endregion
	
	/// <summary>
	/// Kills a guy: ignored for a guy already dead; otherwise the guy dies by the cause, its
	/// pointValue goes to baseScore, the kill is counted in KTG_Stats, and the game mode is told.
	/// </summary>
	public void KnifedAGuy(KTG_OtherGuy guy, CauseOfDeath cause) {
		if (!guy.Alive) {
			return;
		}
		
		guy.Die(cause);
		// Added before the mode hears of it: Super mode reads baseScore in its KnifedAGuy.
		baseScore += guy.pointValue;
		KTG_Stats.GuyKnifed(guy.GetGuyType(), cause, guy.IsThatGuy);
		
		if (mode != null) {
			mode.KnifedAGuy(guy, cause);
		}
	}
	
	/// <summary>
	/// Takes a guy that was destroyed or returned to its pool out of the flock. Safe for a guy
	/// already removed.
	/// </summary>
	public void RemoveGuy(KTG_OtherGuy guy) {
		flockManager.RemoveFromFlock(guy.gameObject);
	}
	
	/// <summary>
	/// This Guy turns toward the point (on the floor plane) and runs at his top speed. thatGuy is
	/// true when the dash aims at That Guy (KTG_OtherGuy.ThatGuyClicked); the dash is the same.
	/// Nothing happens while paused.
	/// </summary>
	public void DashPressed(Vector3 point, bool thatGuy) {
		if (paused) {
			return;
		}
		
		Vector3 dir = point - thisGuy.transform.position;
		dir.y = 0f;
		if (dir.magnitude > 0f) {
			thisGuy.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
		// A turn under way would bend him off the line to the point.
		thisGuy.CancelTurn();
		if (thisGuy.rigidbody) {
			thisGuy.rigidbody.velocity = thisGuy.transform.forward * thisGuy.maxSpeed;
		}
	}
	
	/// <summary>
	/// Raises the guy limit by the amount (a swarm's increase too, so AddGuyLimit(-n, true) takes
	/// back AddGuyLimit(n, true) exactly).
	/// </summary>
	public static void AddGuyLimit(int amount, bool swarm = false) {
		instance.guyLimit += amount;
	}
	
	/// <summary>
	/// Ends the swarm under way: CurSwarm goes back to OTHER and the mode's EndSwarm runs. Does
	/// nothing while no swarm runs, so a second call cannot take the swarm's limit back twice.
	/// </summary>
	public void EndSwarm() {
		if (curSwarm == KTG_OtherGuy.GuyType.OTHER) {
			return;
		}
		
		curSwarm = KTG_OtherGuy.GuyType.OTHER;
		if (mode != null) {
			mode.EndSwarm();
		}
	}
	
	/// <summary>
	/// Pauses or resumes: the game clock stops (timeScale 0) or runs (1), the audio listener is
	/// paused with it, and the pause menu is shown while paused. Escape and the pause menu's
	/// resume call it.
	/// </summary>
	public void PauseToggle() {
		paused = !paused;
		
		Time.timeScale = paused ? 0f : 1f;
		AudioListener.pause = paused;
		if (pauseMenu != null) {
			pauseMenu.SetActive(paused);
		}
	}
}
