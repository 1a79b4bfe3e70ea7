using UnityEngine;

/// <summary>
/// Angry walker: when alerted it stands still and shakes for chargeDelay, then charges at
/// chargeSpeed for chargeDuration, then returns to its normal top speed.
/// </summary>
public class KTG_AngryGuy : KTG_OtherGuy {
	public GameObject bottlePrefab;
	public float chargeSpeed = 20f;
	public float chargeDelay = 1f;
	public float chargeDuration = 2f;
	public string chargeAnimPrefix = "Drink";
	
	GameObject bottleInstance;
	bool isCharging;
	float chargeTimer;
	float defaultMaxSpeed;
	
	Shake shake;
	AudioClip drinkingClip;
	
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.ANGRY;
	}
	
	void Awake()
	{
		shake = GetComponentInChildren<Shake>();
		// Kept before anything else can swap audio.clip, so the drinking sound can be restored on
		// each new charge.
		drinkingClip = audio.clip;
		
		base.Awake ();
	}
	
	// Use this for initialization
	void Start () {
		// Read in Start, after the inspector value is set, so EndCharge can undo the raised
		// maxSpeed of a charge.
		defaultMaxSpeed = maxSpeed;
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update ();
		
		if (alive && chargeTimer > 0f) {
			// Scaled by currentTimeScale so the wind-up and charge stretch with ChangeSpeed.
			chargeTimer -= Time.deltaTime * currentTimeScale;
			
			// Track the thing that may have triggered the charge
			if (alertedBy) {
				Vector3 target = alertedBy.transform.position;
				if (alertedBy.rigidbody) {
					// Try to predict where the alerter will be when we hit
					Vector3 diff = alertedBy.transform.position - transform.position;
					float timeToCatch = diff.magnitude / chargeSpeed;
					// Leads the target by its velocity over the remaining wind-up plus travel
					// time; e.g. 30 m away at chargeSpeed 20 gives 1.5 s, plus 0.5 s left gives a
					// lead of 2 s of the target's motion.
					target += alertedBy.rigidbody.velocity * (chargeTimer + timeToCatch);
				}
				
				// Only aims during the wind-up; once charging, the guy keeps the heading it locked
				// in.
				if (!isCharging && alertedBy != null) {
					transform.LookAt(target);
					billboard.UpdateFacing();
				}
			}
			// One timer serves both phases: expiry during the wind-up starts the charge, expiry
			// during the charge ends it.
			if (chargeTimer <= 0f) {
				if (isCharging) {
					EndCharge();
				} else { // not yet charging...
					BeginCharge();
				}
			}
		}
	}
	
	protected void FixedUpdate() {
		base.FixedUpdate();
		
		// Holding velocity at zero through the wind-up keeps the base FixedUpdate from
		// accelerating the guy before the charge.
		if (!isCharging && chargeTimer > 0f && alive) {
			// not moving, get angry
			rigidbody.velocity = Vector3.zero;
			if (!shake.shaking) {
				shake.Activate();
			}
		}
	}

	void StartChargeTimer() {
		chargeTimer = chargeDelay;
		isCharging = false;
		
		// Play drinking animation
		spriteAnim.namePrefix = animPrefix + chargeAnimPrefix;
		
		// Play drinking sound
		audio.clip = drinkingClip;
		audio.Play();
	}
	
	void BeginCharge() {
		isCharging = true;
		chargeTimer = chargeDuration;
		
		// Charge at high speed!
		maxSpeed = chargeSpeed;
		
		CancelTurn();
	}
	
	void EndCharge() {
		isCharging = false;
		
		// Back to normal speed
		rigidbody.velocity = transform.forward * maxSpeed;
		maxSpeed = defaultMaxSpeed;
	}
	
	public override void Alert (GameObject alerter)
	{
		// Dont forget somebody who we are charging after
		if (alertedBy != null && alerter == null) {
			return;
		}
		
		// already charging, wait for break before charging again
		if (isCharging || chargeTimer > 0f) {
			return;
		}
		
		if (!alive || !spawned) {
			return;
		}
		alertedBy = alerter;
		StartChargeTimer();
	}
	
	public override void ChangeSpeed (float scale)
	{
		base.ChangeSpeed (scale);
		
		// The saved speeds are scaled too, so ending a charge after a speed change restores the
		// scaled value and not the old one.
		defaultMaxSpeed *= scale;
		chargeSpeed *= scale;
		shake.timeScale *= scale;
	}
	
	public override void Die ()
	{
		if (shake.shaking) {
			shake.Deactivate();
		}
		bottleInstance = Factory.Instantiate(bottlePrefab, transform.position, transform.rotation);
		// The spawned bottle borrows this guy's camera when its own Billboard has none set.
		if(bottleInstance.GetComponentInChildren<Billboard> ().m_Camera == null) {
			bottleInstance.GetComponentInChildren<Billboard> ().m_Camera = billboard.m_Camera;
		}
		audio.Stop ();
		
		base.Die ();
	}
	
	protected override void UpdateAnim() {
		// don't let KTG_Guy's update anim function overwrite our custom anim 
		if (!isCharging && chargeTimer > 0f) {
			return;
		}
		spriteAnim.namePrefix = animPrefix + animState.GetState() + animSuffix;
	}
	public override void StartSpawn ()
	{
		bottleInstance = null;
		// A guy that died winding up or charging comes back walking at his own top speed.
		if (isCharging) {
			maxSpeed = defaultMaxSpeed;
		}
		isCharging = false;
		chargeTimer = 0f;
		
		base.StartSpawn ();
	}
}
