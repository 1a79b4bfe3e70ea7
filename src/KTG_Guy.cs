using UnityEngine;

/// <summary>
/// Base walker: always moves forward along its facing, with speed kept between startingSpeed and
/// maxSpeed and turn rate limited by maxRotation.
/// </summary>
public class KTG_Guy : MonoBehaviour {
	// Properties we may want to change
	public float maxRotation = 180f;
	public float maxSpeed = 20f;
	public float accelerationRate = 10f; // meters/second^2
	public float rotationAccelRate = 60f; // degrees/second^2
	public float startingSpeed = 5f;
	public float startingRotation = 15f;
	
	// Sprite stuff
	public string animPrefix;
	
	// members to be shared by child classes
	protected bool alive = true;
	protected UISpriteAnimation spriteAnim;
	protected DirectionAnimState animState;
	protected string animSuffix = "Walk";
	protected float currentTimeScale = 1f;
	protected float curRotationRate;
	protected Billboard billboard;

	protected Vector3 backupVelocity;
	protected GameObject deathEffectInstance;
	protected ParticleSystem[] deathParticles;
	
	public bool ignoreTimeScale;
	protected float newTimeScale;
	
	public bool Alive
	{
		get {
			return alive;
		}
		set {
			alive = value;
		}
	}
    
	public Billboard GetBillboard {
		get { return billboard; }
	}
	
	public float NewTimeScale
	{
		get {
			return newTimeScale;
		}
		set {
			newTimeScale = value;
		}
	}
	
	protected void Awake()
	{
        spriteAnim = GetComponentInChildren<UISpriteAnimation>();
        animState = GetComponentInChildren<DirectionAnimState>();
        billboard = GetComponentInChildren<Billboard>();
		
	}
	
	// Use this for initialization
	// Don't ever disable this behaviour, instead call start if you want the velocity set
	protected void Start () {
		
		if (rigidbody) {
			rigidbody.velocity = transform.forward * startingSpeed;
		}
	}
	
	public virtual void Pause(bool pause) {
		// True means paused: the behaviour is disabled on true and enabled again on false, as in
		// KTG_OtherGuy's override.
		enabled = !pause;
	}

	protected void FixedUpdate () {
		if (!alive) {
			return;
		}
		
		// Skipped while the game clock is stopped, so no rotation or speed change builds up.
		if (Time.timeScale == 0) {
			return;
		}
		
		transform.Rotate(Vector3.up, curRotationRate * Time.deltaTime);
		
		// Speed grows by accelerationRate each step; e.g. 5 m/s at 10 m/s² grows by 0.2 in a 0.02
		// s step.
		rigidbody.velocity = transform.forward * (rigidbody.velocity.magnitude + accelerationRate * Time.deltaTime);
		
		if (gameObject.rigidbody.velocity.magnitude > maxSpeed) {
			rigidbody.velocity = transform.forward * maxSpeed;
		} else if (rigidbody.velocity.magnitude < startingSpeed) {
			rigidbody.velocity = transform.forward * startingSpeed;
		}
		
		// A queued scale is applied inside the physics step and then cleared; 0 means nothing is
		// pending.
		if (newTimeScale != 0f) {
			ChangeSpeed (newTimeScale);
			newTimeScale = 0f;
		}
	}
	
	public virtual void Die() {
	}
	
	public virtual void TurnLeft() {
		// A turn in a new direction starts at startingRotation, not at zero; holding it ramps
		// toward maxRotation.
		if (curRotationRate >= 0f) {
			curRotationRate = -startingRotation;
		} else {
			curRotationRate -= rotationAccelRate * Time.deltaTime;
			curRotationRate = Mathf.Clamp(curRotationRate, -maxRotation, 0f);
		}
	}
	
	public virtual void TurnRight() {
		if (curRotationRate <= 0f) {
			curRotationRate = startingRotation;
		} else {
			curRotationRate += rotationAccelRate * Time.deltaTime;
			curRotationRate = Mathf.Clamp(curRotationRate, 0f, maxRotation);
		}
	}
	
	public virtual void CancelTurn() {
		curRotationRate = 0f;
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.layer == LayerMask.NameToLayer("Boundary")) {
			Bounce (col);
		}
	}
	
	protected void Bounce(Collider col) {
		Vector3 normal = col.transform.forward;
		// Facing along the boundary's forward counts as already heading back in, so the bounce is
		// not repeated while the guy still overlaps the trigger.
		if (Vector3.Dot(transform.forward, normal) > 0f) {
			// starting to come back in, let go
			return;
		}
		
		normal.y = 0f;
		normal.Normalize();
		transform.rotation = Quaternion.LookRotation(
			Vector3.Reflect(transform.forward, normal),
			Vector3.up
			);
		
		// guarantee that we are outside of boundary - possible we had a big enough framejump to get all the way inside!
		// Which, turns out was MORE THAN 2.5 METERS!

		Vector3 boundPoint = col.ClosestPointOnBounds(transform.position);
		// Puts the guy out past the boundary's bounds by its own half-size along the normal, so a
		// long frame cannot leave it stuck inside.
		Vector3 realPoint = boundPoint + Mathf.Abs(Vector3.Dot(normal, collider.bounds.extents)) * normal;
		transform.position = realPoint;
		
		// Keeps the speed but uses the reflected heading; any turn is cancelled so it does not
		// curve straight back.
		rigidbody.velocity = rigidbody.velocity.magnitude * transform.forward;
		curRotationRate = 0f;
		
	}
	
	protected virtual void UpdateAnim() {
		if (alive) {
			spriteAnim.namePrefix = animPrefix + animState.GetState() + animSuffix;
		}
	}
	
	/// <summary>
	/// Multiplies the current values, so two calls build on each other and scale 1/currentTimeScale
	/// undoes every earlier change.
	/// </summary>
	public virtual void ChangeSpeed(float scale) {
		maxRotation *= scale;
		maxSpeed *= scale;
		gameObject.rigidbody.velocity = rigidbody.velocity.normalized * rigidbody.velocity.magnitude * scale;
		accelerationRate *= scale;
		rotationAccelRate *= scale;
		startingSpeed *= scale;
		startingRotation *= scale;
		curRotationRate *= scale;
		spriteAnim.framesPerSecond *= scale;
		currentTimeScale *= scale;
		
		 if (deathParticles != null) {
			for (int i = 0; i < deathParticles.Length; i++) {
				if (deathParticles[i]) {
					deathParticles[i].playbackSpeed = currentTimeScale;
				}
			}
		}
	}
	
}
