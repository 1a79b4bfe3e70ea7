/*
 * One store tile for a real-money item. SetItem shows its name, a tint by index, the sprite named
 * by its Id and whether it was already bought. The buy button hands the Id to DD_StoreMenu unless
 * a purchase is already under way.
 */
using UnityEngine;

public class DD_IAPItemPanel : MonoBehaviour 
{
	public UILabel nameLabel;
	public GameObject checkmark;
	public UISprite bgSprite;
	public UISprite itemSprite;
	public Color[] bgColors;
	public GameObject buyButton;
	public UILabel buyLabel;
	private PurchasableItem item;
	public DD_StoreMenu storeMenu;	
	public GameObject overlay;
	
	public PurchasableItem Item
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
	
	public void SetItem(PurchasableItem i, int index)
	{
		item = i;
		nameLabel.text = i.name;
		bgSprite.color = bgColors[index%bgColors.Length];
		// Consumables never show the checkmark; other types count as owned once their purchase
		// count is above zero, and a non-consumable bought at least once also loses its buy
		// button.
		checkmark.SetActive(item.PurchaseType != PurchaseType.CONSUMABLE && (Unibiller.GetPurchaseCount(item.Id) > 0));
		
		if(item.PurchaseType == PurchaseType.NON_CONSUMABLE && Unibiller.GetPurchaseCount(item.Id) > 0)
			buyButton.SetActive(false);
		
		itemSprite.spriteName = item.Id;
		itemSprite.MakePixelPerfect();
	}
	
	public void BuyPressed()
	{
		if(storeMenu.PurchaseInProgress)
		{
			Debug.Log("Purchase is already in progress");
			return;
		}
		
		storeMenu.PurchaseInitiated(item.Id);
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
	}
	
	public void ItemSelected()
	{
		storeMenu.ItemSelected(item);
	}
}
