/*
 * Shared base for the non-player guys on top of KTG_Guy's movement. StartSpawn leaves a guy
 * half-visible on the Default layer, and Spawned moves him to Enemy at full alpha. Subclasses
 * steer from alertedBy, which Alert sets and Update clears. Projectile triggers report to
 * KTG_GameplayManager.KnifedAGuy and spawn an effect; Die(cause) stops the guy and picks sound,
 * effect and animation; ChangeSpeed ties timers, effects and pitch to currentTimeScale.
 */
using UnityEngine;

public abstract class KTG_OtherGuy : KTG_Guy {
	public enum GuyType {
		NORMAL,
		SAD,
		ANGRY,
		MANIC,
		RICH,
		COOL,
		OTHER,
		IMPOSTER,
		SMART,
		SPECIAL,
		TOUGH,
		SHY
	}
	
	bool isThatGuy;
	
	public int pointValue = 100;
	public bool canBeThatGuy = true;
	
	/// <summary>
	/// Enabled on death; its delayTime also drives the death tilt in Update.
	/// </summary>
	public TimedFactoryDestruction timedDestruction;
	
	/// <summary>
	/// Read by subclasses to steer; cleared when its object goes inactive or the alert fade ends.
	/// </summary>
	public GameObject alertedBy;
	public float alertFade;
	protected float alertTimer;
	
	/// <summary>
	/// False from StartSpawn until Spawned; KTG_AngryGuy ignores alerts until then.
	/// </summary>
	protected bool spawned;
	
	public Cooldown spawnCD;
	
	public GameObject deathEffect;
	public GameObject thatGuySphere;
	
	KTG_GameplayManager.CauseOfDeath causeOfDeath;
	
	public abstract KTG_OtherGuy.GuyType GetGuyType();
	
	KTG_FloorTile tile;
	public KTG_FloorTile Tile
	{
		get {
			if (tile != null) {
				return tile;
			}
			
			// Needs a SphereCollider, or the cast is null and reading radius throws. Of the
			// Floor-layer colliders touching the sphere it keeps the one whose bounds centre is
			// nearest.
			Collider[] cols = Physics.OverlapSphere(collider.bounds.center, (collider as SphereCollider).radius, 1<<LayerMask.NameToLayer("Floor"));
			if (cols != null && cols.Length > 0)
			{
				float dist = 1e9f;
				float check = 0f;
				int smallest = 0;
				if (cols.Length > 1)
				{
					for (int i = 0; i < cols.Length; i++)
					{
						check = (cols[i].bounds.center - collider.bounds.center).magnitude;
						if (check < dist)
						{
							smallest = i;
							dist = check;
						}
					}
				}
				tile = cols[smallest].gameObject.GetComponentInChildren<KTG_FloorTile>();
			}
			// A null result is not cached, so the query repeats on the next read.
			return tile;
		}
	}
	
	public bool IsThatGuy
	{
		get {
			return isThatGuy;
		}
		// Any assignment also finishes spawning at once if Spawned hasn't run yet.
		set {
			isThatGuy = value;
			thatGuySphere.SetActive(isThatGuy);
			if (!spawned) {
				Spawned();
			}
		}
	}
	
	#region Monobehaviours
	protected void Awake()
	{
		// Uses the same object's components when these fields are unassigned.
		if (spawnCD == null) {
			spawnCD = GetComponent<Cooldown> ();
		}
		if (timedDestruction == null) {
			timedDestruction = GetComponent<TimedFactoryDestruction> ();
		}
		base.Awake ();
	}
	// Use this for initialization
	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	protected void Update () {
		if (alive) {
			UpdateAnim();
			
			if (alertedBy != null && !alertedBy.activeSelf) {
				alertedBy = null;
			}
			
			// decrement alert timer
			if (alertTimer > 0f) {
				// Counted in unscaled time: with alertFade 0.5, alertedBy clears about half a
				// second after a null alert.
				alertTimer -= Time.deltaTime;
				
				if (alertTimer <= 0f) {
					alertedBy = null;
				}
			}
		}
		else if (causeOfDeath != KTG_GameplayManager.CauseOfDeath.YIN_YANG) {
			if (timedDestruction.delayTime <= 1f) {
				if (billboard.upVector.x > 0f) {
					billboard.upVector = Vector3.right;
				} else {
					billboard.upVector = Vector3.left;
				}
			}
			else if (timedDestruction.delayTime <= 2f && billboard.upVector == Vector3.up) {
				int dir = Random.Range(0,2);
				if (dir == 0) {
					billboard.upVector = new Vector3(1f,1f,0f);
				} else {
					billboard.upVector = new Vector3(-1,1,0);
				}
			}
		}
	}
	
	void OnDisable()
	{
		// Undoes all time scaling: at currentTimeScale 0.5, ChangeSpeed(2) returns it and every
		// rate to their unscaled values; Pause(true) disabling this behaviour triggers it too.
		ChangeSpeed(1f/currentTimeScale);
	}
	#endregion
	#region Anims
	
	public override void Die ()
	{
		// KTG_Guy.FixedUpdate stops driving velocity once alive is false, and the disabled
		// collider gets no more trigger events.
		alive = false;
		
		collider.enabled = false;

		timedDestruction.enabled = true;
		
		rigidbody.Sleep();
	}
	
	void DeathAnim() {
		spriteAnim.namePrefix = animPrefix + "Dead";
		// Plays the death frames once from the start; StartSpawn turns looping back on.
		spriteAnim.Reset();
		spriteAnim.loop = false;
	}
	// Use this for yinyang
	void InvertAnim() {
		spriteAnim.namePrefix = animPrefix + "Invert";
		spriteAnim.Reset();
		spriteAnim.loop = false;
	}
	#endregion
	#region AnimEvents
	
	void SlashSound() {
		audio.PlayOneShot(KTG_SoundBank.instance.knifeSlash);
	}
	
	void BloodSound() {
		audio.PlayOneShot(KTG_SoundBank.GetBloodSpray());
	}
	void BloodSoundShort()
	{
		audio.clip = KTG_SoundBank.GetBloodSprayShort();
		audio.Play();
	}
	
	void ShockwaveSound() {
		AudioUtility.PlayOneShot(KTG_SoundBank.instance.shockwaveKill, transform.position, 1f, audio);
	}

	void BloodEffect() {
		Vector3 v = transform.position;
		v += billboard.transform.up * 2f;
		deathEffectInstance = Factory.Instantiate(deathEffect, transform.position, Quaternion.identity);
		deathParticles = deathEffectInstance.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < deathParticles.Length; i++) {
			deathParticles[i].playbackSpeed = currentTimeScale;
		}
		TimedFactoryDestruction timed = deathEffectInstance.GetComponent<TimedFactoryDestruction> ();
		if (timed != null) {
			timed.timeScale = currentTimeScale;
		}
	}
	void ThrowingKnifeBlood(Vector3 direction) {
		if (deathEffectInstance != null) {
			// knifed twice in a frame
			return;
		}
		Vector3 v = transform.position;
		v += billboard.transform.up * 2f;
		deathEffectInstance = Factory.Instantiate(KTG_GameplayManager.instance.throwingKnifeEffect, transform.position, Quaternion.LookRotation(direction));
		deathParticles = deathEffectInstance.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < deathParticles.Length; i++) {
			deathParticles[i].playbackSpeed = currentTimeScale;
		}
		TimedFactoryDestruction timed = deathEffectInstance.GetComponent<TimedFactoryDestruction> ();
		if (timed != null) {
			timed.timeScale = currentTimeScale;
		}
	}
	
	void YinYangEffect() {
		Vector3 v = transform.position;
		v += billboard.transform.up * 10f;
		deathEffectInstance = Factory.Instantiate(KTG_GameplayManager.instance.yinYangEffect, transform.position, Quaternion.identity);
		
		TimedFactoryDestruction timed = deathEffectInstance.GetComponent<TimedFactoryDestruction> ();
		if (timed != null) {
			timed.timeScale = currentTimeScale;
		}
		RandomSpin spin = deathEffectInstance.GetComponent<RandomSpin>();
		if (spin) {
			spin.timeScale = currentTimeScale;
		}
		
		// these are a special case, set time concontinuously 
		TrailRenderer[] trails = deathEffectInstance.GetComponentsInChildren<TrailRenderer>();
		if (trails != null) {
			for(int i = 0; i < trails.Length; i++) {
				// Trail time is inverse to speed: at scale 0.5 a trail lasts 2 seconds.
				trails[i].time = 1f/currentTimeScale;
			}
		}
		
		LinearMove[] moves = deathEffectInstance.GetComponentsInChildren<LinearMove>();
		if (moves != null) {
			for (int i = 0; i < moves.Length; i++) {
				moves[i].timeScale = currentTimeScale;
			}
		}
		
		audio.PlayOneShot(KTG_SoundBank.instance.yinYangKill);
	}
	
	void ShockwaveEffect(Transform shockwave) {
		Vector3 v = transform.position;
		v += Vector3.up;
		// Spawned one unit above the guy, facing away from the shockwave's position.
		deathEffectInstance = Factory.Instantiate(KTG_GameplayManager.instance.shockwaveEffect, v, Quaternion.LookRotation(v - shockwave.position));
		
		TimedFactoryDestruction timed = deathEffectInstance.GetComponent<TimedFactoryDestruction> ();
		if (timed != null) {
			timed.timeScale = currentTimeScale;
		}
	}
	#endregion


	public virtual void Die(KTG_GameplayManager.CauseOfDeath cause)
	{
		// Die() is virtual, so subclass clean-up such as leaving the flock runs before the
		// cause-specific effects.
		Die ();
		
		causeOfDeath = cause;
		switch(cause)
		{
		case KTG_GameplayManager.CauseOfDeath.THIS_GUY:
			BloodSound();
			SlashSound();
			
			BloodEffect();
			DeathAnim();
			break;
		// The knife blood comes from ThrowingKnifeBlood in OnTriggerEnter instead.
		case KTG_GameplayManager.CauseOfDeath.KNIFE:
			BloodSoundShort();
			SlashSound();
			
			DeathAnim();
			break;
		case KTG_GameplayManager.CauseOfDeath.IMPOSTER:
			SlashSound();
			BloodEffect();
			DeathAnim();
			break;
		// Blast effects come from ShockwaveEffect in OnTriggerEnter; the guy is removed through
		// the factory at once.
		case KTG_GameplayManager.CauseOfDeath.SHOCKWAVE:
			ShockwaveSound();
			Factory.Destroy(gameObject);
			break;
		case KTG_GameplayManager.CauseOfDeath.EXPLOSION:
			ShockwaveSound();
			Factory.Destroy(gameObject);
			break;
		case KTG_GameplayManager.CauseOfDeath.YIN_YANG:
			YinYangEffect();
			InvertAnim();
			// Shortens the destruction delay to 1; causes without a case get only Die()'s
			// shutdown.
			timedDestruction.delayTime = 1f;
			break;
		}
	}

	public override void Pause (bool pause)
	{
		// The sprite animation toggles either way; a dead guy otherwise only pauses timed
		// destruction.
		spriteAnim.enabled = !pause;
		
		if (alive) {
			enabled = !pause;
			spawnCD.enabled = !pause;
			if (pause) {
				// Pausing twice saves a zero velocity, so on resume FixedUpdate restarts the guy
				// at startingSpeed.
				backupVelocity = rigidbody.velocity;
				rigidbody.velocity = Vector3.zero;
				rigidbody.Sleep();
			} else {
				// return
				rigidbody.velocity = backupVelocity;
			}
		} else {
			timedDestruction.enabled = !pause;
		}
	}
	
	#region Movement
	
	protected void OnTriggerEnter(Collider col)
	{
		// The tag picks the cause of death reported to the manager.
		if (col.gameObject.layer == LayerMask.NameToLayer("Projectile"))
		{
			if (col.gameObject.tag == "Knife")
			{
				KTG_GameplayManager.instance.KnifedAGuy(this, KTG_GameplayManager.CauseOfDeath.KNIFE);
				ThrowingKnifeBlood(col.transform.forward);
			} else if (col.gameObject.tag == "Shockwave") {
				KTG_GameplayManager.instance.KnifedAGuy(this, KTG_GameplayManager.CauseOfDeath.SHOCKWAVE);
				ShockwaveEffect(col.transform);
			}
			else if (col.gameObject.tag == "Explosion") {
				KTG_GameplayManager.instance.KnifedAGuy(this, KTG_GameplayManager.CauseOfDeath.EXPLOSION);
				ShockwaveEffect(col.transform);
			}
			// NOTE - no else because there are unique knives
		} 
	}
	
	protected void OnTriggerStay(Collider col)
	{
		// Checked every physics step; Bounce ignores a guy already facing back inward.
		if (col.gameObject.layer == LayerMask.NameToLayer("Boundary"))
		{
			Bounce (col);
		}
	}
	#endregion
	#region Triggering
	public virtual void Alert(GameObject alerter) {
		// A null alert with positive alertFade keeps the alerter and starts the fade; otherwise
		// alertedBy is replaced, so a null with no fade clears it at once, and any fade is
		// cancelled.
		if (alerter == null && alertFade > 0f) {
			alertTimer = alertFade;
			// we already have someone tagged, and we are STOPPING being alerted (passing them in an intersection
		} else {
			alertedBy = alerter;
			alertTimer = 0f;
		}
	}
	
	public virtual void StartSpawn()
	{
		// Back to a fresh state: Default layer, collider on, no timed destruction, alerter, death
		// effect or cached tile.
		alive = true;
		isThatGuy = false;
		
		if(spawnCD) {
			spawnCD.enabled = true;
			spawnCD.Activate();
		}
		
		// No alerts, no timed destructions
		gameObject.layer = LayerMask.NameToLayer("Default");
		timedDestruction.enabled = false;
		collider.enabled = true;
		billboard.upVector = Vector3.up;
		if (thatGuySphere) {
			thatGuySphere.SetActive(false);
		}
		spawned = false;
		alertedBy = null;
		
		deathParticles = null;
		billboard.UpdateFacing ();

		UISprite s = GetComponentInChildren<UISprite>();
		Color clr = s.color;
		clr.a = 0.5f;
		s.color = clr;
		spriteAnim.loop = true;
		deathEffectInstance = null;
		
		// play spawn sound
		audio.PlayOneShot(KTG_SoundBank.instance.spawnSound);
		
		tile = null;
	}
	
	protected virtual void Spawned() {
		// Runs once per spawn; later calls, such as from IsThatGuy, do nothing.
		if (spawned) {
			return;
		}
		UISprite s = GetComponentInChildren<UISprite>();
		
		// Now we can interact (projectiles/bounds) and alert!
		gameObject.layer = LayerMask.NameToLayer("Enemy");
		spawned = true;
		
		Color clr = s.color;
		clr.a =1f;
		s.color = clr;
	}
	#endregion
	
	public override void ChangeSpeed (float scale)
	{
		// Timed destruction scales by the factor, while death effect parts take the absolute
		// currentTimeScale.
		base.ChangeSpeed (scale);
		
		timedDestruction.timeScale *= scale;
		// set death factory time scale
		if (deathEffectInstance != null) {
			deathEffectInstance.GetComponent<TimedFactoryDestruction>().timeScale = currentTimeScale;
			RandomSpin spin = deathEffectInstance.GetComponent<RandomSpin>();
			if (spin) {
				spin.timeScale = currentTimeScale;
			}
			TrailRenderer[] trails = deathEffectInstance.GetComponentsInChildren<TrailRenderer>();
			if (trails != null) {
				for(int i = 0; i < trails.Length; i++) {
					trails[i].time = 1f/currentTimeScale;
				}
			}
			LinearMove[] moves = deathEffectInstance.GetComponentsInChildren<LinearMove>();
			if (moves != null) {
				for (int i = 0; i < moves.Length; i++) {
					moves[i].timeScale = currentTimeScale;
				}
			}
			if (deathParticles != null) {
				for( int i = 0; i < deathParticles.Length; i++) {
					deathParticles[i].playbackSpeed = currentTimeScale;
				}
			}
		}
		// Pitch follows speed, e.g. currentTimeScale 0.5 plays at half pitch.
		audio.pitch = currentTimeScale;
	}
	
	public void OnDestroy()
	{
		KTG_GameplayManager.instance.RemoveGuy(this);
	}
	public void OnFactoryDestroy() {
		KTG_GameplayManager.instance.RemoveGuy(this);
	}
	
	void ThatGuyClicked(bool on) {
		// Acts on the press only, asking the manager to dash to this guy's position.
		if (!on) {
			return;
		}
		KTG_GameplayManager.instance.DashPressed(transform.position, true);
	}
}
