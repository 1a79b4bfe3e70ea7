/*
 * Shows one selection tile per boost and turns a tap on a tile into either toggling that boost for
 * the next game or opening a buy dialog. SetupBoostPanels fills the grid from
 * DD_Inventory.BoostList and passes each tile its index and this object, so the tile's click sends
 * that index back to BoostPressed. pressedItem carries the tapped boost from BoostPressed into
 * BuyBoostConfirm, so BoostPressed must run first. When coins fall short, BuyBoostConfirm starts a
 * store purchase. The CoinsPurchased, CoinPurchaseCanceled and CoinPurchaseFailed callbacks reuse
 * the same panel to report the outcome.
 */
using UnityEngine;

public class DD_BoostMenu : MonoBehaviour 
{
	public GridInstantiater grid;
	public UILabel boostBuyLabel;
	public GameObject boostBuyPanel;
	public GameObject purchaseOptions;
	public GameObject dialogOptions;
	public UILabel dialogButtonLabel;
	private DD_Item pressedItem;
	
	public UILabel coinsLabel;
	
	// Use this for initialization
	void Start () 
	{
		SetupBoostPanels();
		// The buy dialog starts hidden; within this class only BoostPressed and the purchase
		// callbacks open it again.
		boostBuyPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void SetupBoostPanels()
	{
		grid.InstantiateElements(DD_Inventory.BoostList.Count);
		
		// Assumes the grid made exactly BoostList.Count instances; i is both the list slot and the
		// value each tile sends back on click.
		for(int i=0; i<grid.GridInstances.Length; i++)
		{
			grid.GridInstances[i].GetComponent<DD_BoostSelection>().SetItem(DD_Inventory.BoostList[i], i, gameObject);
		}
	}
		
	public void ToolPressed()
	{
	}
	
	public void BoostPressed(int index)
	{
		DD_Item newBoost = DD_Inventory.BoostList[index];
		pressedItem = newBoost;
		
		// Owned boosts toggle: the LastUsedBoost flag in DD_Stats marks a boost as selected, and
		// the tile's checkmark is kept in step with it.
		if(DD_Stats.AmountOwned(pressedItem.id) > 0)
		{
			if(DD_Stats.LastUsedBoost(pressedItem.id))
			{
				grid.GridInstances[index].GetComponent<DD_BoostSelection>().SetUsed(false);
				DD_Stats.SetLastUsedBoost(pressedItem.id, false);
				AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
			}
			else
			{
				grid.GridInstances[index].GetComponent<DD_BoostSelection>().SetUsed(true);
				DD_Stats.SetLastUsedBoost(pressedItem.id, true);
				AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
			}
		}
		else if(pressedItem.availableForPurchase)
		{
			boostBuyPanel.SetActive(true);
			
			if(DD_Stats.CurrentCoins >= pressedItem.cost)
				boostBuyLabel.text = "You don't have any of that boost in your inventory. Would you like to buy one for " + pressedItem.cost.ToString() + " coins?";
			else
				boostBuyLabel.text = "You don't have any of that boost in your inventory and you don't have enough coins to purchase it. Would you like to buy some coins?";
				
			purchaseOptions.SetActive(true);
			dialogOptions.SetActive(false);
			AudioManager.PlayOneShot(DD_SoundBank.CantDoThat, false);
		}
		else
		{
			boostBuyPanel.SetActive(true);
			purchaseOptions.SetActive(false);
			dialogOptions.SetActive(true);
			dialogButtonLabel.text = "Ok";
			boostBuyLabel.text = "You can't purchase this boost. It's given out as a reward for playing Pill Popper on consecutive days.";
			AudioManager.PlayOneShot(DD_SoundBank.CantDoThat, false);
		}
	}
	
	void BuyBoostConfirm()
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
		
		if(DD_Stats.CurrentCoins >= pressedItem.cost)
		{
			// Deducts the cost by collecting a negative amount, records one more owned, then
			// rebuilds every tile so quantities and checkmarks show the new count.
			DD_Stats.CollectCoins(-1*pressedItem.cost, true);
			DD_Stats.ItemBought(pressedItem.id, 1);
			SetupBoostPanels();
			boostBuyPanel.SetActive(false);
			
			if(coinsLabel != null)
				coinsLabel.text = DD_Stats.CurrentCoins.ToString();
		}
		else
		{
			boostBuyLabel.text = "Please wait, your purchase request is being processed by the M.M.M. Requisition Office...";
			// The panel stays open with the purchase buttons hidden while the store works; one of
			// the callbacks below then shows the result.
			Unibiller.initiatePurchase("com.privonor.dailydose.coinssmall");
			purchaseOptions.SetActive(false);
		}
	}
	
	public void CoinsPurchased()
	{
		boostBuyPanel.SetActive(true);
		dialogOptions.SetActive(true);
		dialogButtonLabel.text = "You're Welcome!";
		boostBuyLabel.text = "Your transaction has been completed and the coins have been added to your account. Thank you for the purchase!";
					
		// Adds the small coin pack, the product that BuyBoostConfirm asks the store for.
		DD_Stats.CollectCoins((int)DD_StoreMenu.CoinPacks.SMALL, true);
		
		GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.firstCoinPurchase);
	}
	
	public void CoinPurchaseCanceled()
	{
		boostBuyPanel.SetActive(true);
		dialogOptions.SetActive(true);
		dialogButtonLabel.text = "Sounds Good";
		boostBuyLabel.text = "Your purchase was canceled. You have not been charged for the transaction.";
	}
	
	public void CoinPurchaseFailed()
	{
		boostBuyPanel.SetActive(true);
		dialogOptions.SetActive(true);
		dialogButtonLabel.text = "It Happens";
		boostBuyLabel.text = "Your transaction failed. I just don't know what went wrong...";
	}
	
	public void OkPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
		boostBuyPanel.SetActive(false);
	}
	
	void BuyBoostCancel()
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
		boostBuyPanel.SetActive(false);
	}
}
