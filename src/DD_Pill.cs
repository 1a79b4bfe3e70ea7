/*
 * Describes a pill by its energy and mood modifiers. Each check is true for a strictly positive or
 * negative modifier, and cureAll makes all four true. PillEffect spawns the contact effect at
 * start, makes its color fully opaque and tweens it to end. CopyPill takes over another pill's
 * type, modifiers, effect and sprite name.
 */
using UnityEngine;

public class DD_Pill : MonoBehaviour {

	public enum PillType
	{
		HAPPY,
		SAD,
		UPPER,
		DOWNER,
		SUPER
	};
	public float energyMod;
	public float moodMod;
	public bool cureAll;
	public UISprite sprite;
	public GameObject contactEffect;
	public PillType pillType;

	public bool IsUpper()
	{
		// A zero modifier makes both checks on that axis false. For example, energyMod 0 is
		// neither an upper nor a downer.
		return energyMod > 0 || cureAll;
	}
	public bool IsDowner()
	{
		return energyMod < 0 || cureAll;
	}
	public bool IsHappy()
	{
		return moodMod > 0 || cureAll;
	}

	public bool IsSad()
	{
		return moodMod < 0 || cureAll;
	}

	void Awake() {
		if(sprite == null)
		{
			sprite = GetComponentInChildren<UISprite>();
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PillEffect(Vector3 start, Vector3 end)
	{

		GameObject particleObj = Factory.Instantiate(contactEffect, start,Quaternion.identity);
		TweenMoveTo tween = particleObj.GetComponentInChildren<TweenMoveTo>();
		TweenColor color = particleObj.GetComponentInChildren<TweenColor>();

		Color c = color.color;
		c.a = 1.0f;
		color.color = c;
		color.enabled = true;

		tween.destination = end;
		tween.Activate();

	}

	public void CopyPill(DD_Pill other)
	{
		if(sprite)
		{
			sprite.spriteName = other.sprite.spriteName;
		}
		pillType = other.pillType;
		energyMod = other.energyMod;
		moodMod = other.moodMod;
		contactEffect = other.contactEffect;
		cureAll = other.cureAll;

	}
}
