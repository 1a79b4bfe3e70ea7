/*
 * Steers like KTG_NormalGuy, and once spawned cycles visibility on fadeTimer: when it expires
 * while alerted, the guy fades to half alpha on the Faded layer for a random duration, then
 * returns to the Enemy layer at full alpha for a random delay. While faded, trigger entries spawn
 * missPrefab, at most once per missDelay, instead of reaching the projectile handling.
 */
using System;
using UnityEngine;

public class KTG_ShyGuy : KTG_OtherGuy
{
	public GameObject missPrefab;
	public float minFadeDelay = 6f;
	public float maxFadeDelay = 8f;
	public float minFadeDuration = 3f;
	public float maxFadeDuration = 3f;
	public float missDelay = 0.25f;
	
	private bool faded;
	private float fadeTimer;
	private float missTimer;
	
	public override KTG_OtherGuy.GuyType GetGuyType ()
	{
		return KTG_OtherGuy.GuyType.SHY;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		
		if (alive) {
			if (alertedBy != null) {
				float side = VectorUtility.HalfSpaceTest(transform, alertedBy.transform.position);
				if (side > 0.01f) {
					TurnLeft();
				} else if (side < -0.01f) {
					TurnRight();
				} else {
					CancelTurn();
				}
			} else {
				CancelTurn();
			}
			
			if (spawned) {
				fadeTimer -= Time.deltaTime * currentTimeScale;
				if (fadeTimer <= 0f) {
					// An expired timer waits, running below zero, until an alert arrives; it isn't
					// reset on spawn, so a respawned guy may fade on his first alerted frame.
					if (alertedBy != null || faded) {
						FadeOut(!faded);
					}
				}
			}
			if (missTimer > 0f) {
				// Counts in unscaled time, unlike fadeTimer.
				missTimer -= Time.deltaTime;
			}
		}
	}
	
	public override void StartSpawn() {
		base.StartSpawn ();
		faded = false;
	}
	
	protected void OnTriggerEnter(Collider col)
	{
		if (gameObject.layer == LayerMask.NameToLayer("Faded")) {
			if (missTimer <= 0f) {
				Factory.Instantiate(missPrefab, transform.position, Quaternion.identity);
				missTimer = missDelay;
			}
		}
		else {
			base.OnTriggerEnter (col);
		}
	}
	
	void FadeOut(bool fade) {
		//disable upper collider
		faded = fade;
		if (faded) {
			gameObject.layer = LayerMask.NameToLayer("Faded");
			Color c = spriteAnim.Sprite.color;
			c.a = .5f;
			spriteAnim.Sprite.color = c;
			fadeTimer = UnityEngine.Random.Range(minFadeDuration, maxFadeDuration);
		} else {
			gameObject.layer = LayerMask.NameToLayer("Enemy");
			Color c = spriteAnim.Sprite.color;
			c.a = 1f;
			spriteAnim.Sprite.color = c;
			fadeTimer = UnityEngine.Random.Range(minFadeDelay, maxFadeDelay);
			missTimer = missDelay;
		}
	}
}
