/*
 * One boost tile in the boost menu: SetItem fills it from an item, tints it by index, and wires
 * its click to send that index to the target object, whose BoostPressed uses it to look the item
 * up again.
 */
using UnityEngine;

public class DD_BoostSelection : MonoBehaviour 
{
	public UISprite itemSprite;
	public UISprite bgSprite;
	public GameObject checkmark;
	public UILabel quantityLabel;
	public UILabel descriptionLabel;
	public Color[] bgColors;
	private DD_Item item;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SetItem(DD_Item i, int index, GameObject target)
	{
		item = i;
		bgSprite.color = bgColors[index%bgColors.Length];
		
		// A boost with none left cannot stay selected, so its used flag is cleared before the
		// checkmark is drawn.
		if(DD_Stats.AmountOwned(i.id) <= 0)
			DD_Stats.SetLastUsedBoost(i.id, false);
			
		SetUsed(DD_Stats.LastUsedBoost(i.id));
		quantityLabel.text = DD_Stats.AmountOwned(item.id).ToString();
		itemSprite.spriteName = item.spriteName;
		itemSprite.MakePixelPerfect();
		UISendIntMessageOnClick click = GetComponentInChildren<UISendIntMessageOnClick>();
		click.target = target;
		click.valueToSend = index;
		descriptionLabel.text = i.briefDescription;
	}
	
	public void SetUsed(bool used)
	{
		checkmark.SetActive(used);
	}
}
