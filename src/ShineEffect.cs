using UnityEngine;

/// A short shine over a sprite: Activate shows the shine sprite at full alpha and fades it out
/// over shineTime, then hides it.
public class ShineEffect : MonoBehaviour
{
	public UISprite sprite; // the shine, drawn over the shining sprite
	public float shineTime = 0.5f;

	private float timer;

	void Awake()
	{
		if (sprite == null)
			sprite = GetComponentInChildren<UISprite>();
		// no shine until Activate
		if (sprite != null)
		{
			SetAlpha(0f);
			sprite.enabled = false;
		}
	}

	void Update()
	{
		if (timer <= 0f)
			return;

		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			SetAlpha(0f);
			sprite.enabled = false;
		}
		else
		{
			SetAlpha(timer / shineTime);
		}
	}

	/// Starts the shine (again, if one is running).
	public void Activate()
	{
		timer = shineTime;
		sprite.enabled = true;
		SetAlpha(1f);
	}

	private void SetAlpha(float a)
	{
		Color c = sprite.color;
		c.a = a;
		sprite.color = c;
	}
}
