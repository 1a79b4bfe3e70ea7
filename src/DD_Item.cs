/*
 * Base for purchasable items, holding display, price and type data; subclasses override
 * ActivateItem for usable items or ApplyEffect to change the game mode.
 */
using UnityEngine;

public class DD_Item : MonoBehaviour 
{
	public enum ItemType
	{
		MULTI_MOD,
		TIME_EXTEND,
		STASH,
		HINT,
		PILL_CHANCE,
		MULTI,
		PATIENT_POINTS,
		STREAK_POINTS,
		COIN_MULTI,
		DEATH_DELAY,
		SUPER_PILL_PLUS,
		NO_DEATH_CHAIN,
		STREAK_SAVER
	}

	public string displayName;
	public int cost;
	public string descriptionText;
	public string briefDescription;
	public string id;
	public ItemType itemType;

	public bool isPowerup;

	public bool availableForPurchase = true;

	public string spriteName;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Items that do not override this only play the CantDoThat sound.
	/// </summary>
	public virtual void ActivateItem()
	{
		AudioManager.PlayOneShot(DD_SoundBank.CantDoThat);

	}

	public virtual void ApplyEffect()
	{

	}

	/// <summary>
	/// Puts the item back under the inventory at its origin and unit scale.
	/// </summary>
	public virtual void ResetItem()
	{
		transform.parent = DD_Inventory.instance.transform;

		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
	}
}
