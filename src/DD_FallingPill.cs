/*
 * Decorates one falling pill. Each time it is enabled, it picks a random sprite name and reseeds a
 * shine countdown. Each frame, it fires the shine effect when the countdown passes zero and keeps
 * the shine drawn one depth above the pill.
 */
using UnityEngine;

public class DD_FallingPill : MonoBehaviour {
	public string[] spriteNames;
	public UISprite sprite;
	public ShineEffect shineEffect;
	public float minShineDelay = .5f;
	public float maxShineDelay = 2.0f;

	private float shineTimer;

	// Use this for initialization
	void Awake () {
		if(sprite == null)
		{
			sprite = GetComponentInChildren<UISprite>();
		}
		if(shineEffect == null)
		{
			shineEffect = GetComponentInChildren<ShineEffect>();
		}
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(shineEffect)
		{
			shineTimer -= Time.deltaTime;
			if(shineTimer < 0)
			{
				shineEffect.Activate();
				shineTimer = Random.Range(minShineDelay,maxShineDelay);
			}

			// This runs every frame, so the shine stays above the pill even if the pill's depth
			// changes.
			shineEffect.sprite.depth = sprite.depth + 1;
		
		}

	}

	void OnEnable() {
		if(spriteNames != null && spriteNames.Length > 1)
		{
			// The integer Random.Range excludes its maximum, so rand runs from 0 to Length minus
			// 1.
			int rand = Random.Range(0,spriteNames.Length);
			sprite.spriteName = spriteNames[rand];
		}
		if(shineEffect)
		{
			shineTimer = Random.Range(minShineDelay,maxShineDelay);
		}
	}
}
