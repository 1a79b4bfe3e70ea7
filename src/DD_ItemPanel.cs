/*
 * One store tile for an item bought with coins. SetItem shows a tool as owned, equipped or
 * buyable, and a boost with its owned count. BuyPressed equips a tool that is already owned;
 * otherwise it asks DD_StoreMenu.BuyPressed and updates the tile only when that returns true.
 */
using UnityEngine;

public class DD_ItemPanel : MonoBehaviour 
{
	public UILabel nameLabel;
	public UILabel costLabel;
	public GameObject costDisplay;
	public GameObject checkmark;
	public UISprite bgSprite;
	public UISprite itemSprite;
	public UILabel quantityLabel;
	public Color[] bgColors;
	public GameObject buyButton;
	public GameObject equippedNotifier;
	public UILabel buyLabel;
	private DD_Item item;
	public DD_StoreMenu storeMenu;	
	public GameObject overlay;
	
	public DD_Item Item
	{
		get{ return item; }
	}
	
	void Awake()
	{
		if(storeMenu == null)
			storeMenu = (DD_StoreMenu)FindObjectOfType(typeof(DD_StoreMenu));
	}
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	void OnEnable()
	{
		overlay.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetItem(DD_Item i, int index)
	{
		item = i;
		nameLabel.text = i.displayName;
		costLabel.text = i.cost.ToString();
		bgSprite.color = bgColors[index%bgColors.Length];
		
		if(!i.isPowerup)
		{
			checkmark.SetActive(DD_Stats.OwnsItem(item.id));
			costDisplay.SetActive(!checkmark.activeSelf);
			
			if(checkmark.activeSelf)
				buyLabel.text = "Use";
			else
				buyLabel.text = "Buy";
			
			// On the tile of the equipped tool, the button is replaced by the equipped notice.
			buyButton.SetActive(DD_Inventory.CurTool != i);
			equippedNotifier.SetActive(!buyButton.activeSelf);
			
			// Tools have no quantity, and the label may be unassigned on tool tiles.
			if(quantityLabel != null)
				quantityLabel.gameObject.SetActive(false);
		}
		else
		{
			checkmark.SetActive(false);
			quantityLabel.text = DD_Stats.AmountOwned(item.id).ToString();
		}
		
		itemSprite.spriteName = item.spriteName;
		itemSprite.MakePixelPerfect();
	}
	
	public void BuyPressed()
	{
		if(!item.isPowerup)
		{
			if(DD_Stats.OwnsItem(item.id))
			{
				storeMenu.EquipTool(item);
			}
			else if(storeMenu.BuyPressed(item))
			{
				// After a successful tool purchase the tile switches to Use without a rebuild, and
				// the equipped notice is left unchanged.
				if(!item.isPowerup)
				{
					buyLabel.text = "Use";
					costDisplay.SetActive(false);
					checkmark.SetActive(true);
				}
			}
		}
		else
		{
			// A boost can be bought again and again, so only its count changes.
			if(storeMenu.BuyPressed(item))
				quantityLabel.text = DD_Stats.AmountOwned(item.id).ToString();
		}
	}
	
	public void ItemSelected()
	{
		storeMenu.ItemSelected(item);
	}
}
