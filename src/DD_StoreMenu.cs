/*
 * Runs the in-game store with three tabs: tools and boosts bought with coins, and real-money items
 * handled through Unibiller. Start fills each grid with one panel per item and leaves the tools
 * tab showing. Coin purchases go through BuyPressed, which checks the 99 cap and the coin balance
 * before deducting the cost and recording the item. Real-money purchases start in
 * PurchaseInitiated, which locks the cash grid and either calls the biller or queues the id for
 * Update to send once the biller is ready. The complete, cancel and fail callbacks unlock it
 * again, and completion credits the matching coin pack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DD_StoreMenu : MenuBase
{
	public enum Options
	{
		EXIT
	}
	
	/// <summary>
	/// Each value is the number of coins that pack credits in PurchaseComplete.
	/// </summary>
	public enum CoinPacks
	{
		SMALL = 2500,
		MEDIUM = 5000,
		LARGE = 10000,
		EXTRA_LARGE = 20000,
		LARGEST = 40000
	}
	
	public enum Tab
	{
		TOOL,
		BOOST,
		COIN
	}
	
	public string defaultDescription = "Welcome to the store, Doctor!";
	public UILabel descriptionLabel;
	public UILabel coinsLabel;
	
	public GridInstantiater toolGrid;
	public GridInstantiater boostGrid;
	public GridInstantiater cashGrid;
	public GameObject insufficientFunds;
	
	/// <summary>
	/// Remembers the last tab opened so CancelCreditsPressed can return to it after the
	/// insufficient funds panel.
	/// </summary>
	public Tab curTab;
	public UISprite toolsTab;
	public UISprite boostsTab;
	public UISprite cashTab;
	public UISprite bgSprite;
	
	public Camera toolCamera;
	public Camera boostCamera;
	public Camera cashCamera;
	
	public GameObject toolsObject;
	public GameObject boostsObject;
	public GameObject cashObject;
	
	public GameObject purchaseInProgressPanel;
	private bool purchaseInProgress;
	
	/// <summary>
	/// Coin balance captured just before a coin purchase, for UpdateCoinLabel to compare against.
	/// </summary>
	private int prevCoins;
	
	/// <summary>
	/// Product id waiting for the biller to become ready; an empty string means nothing is queued.
	/// </summary>
	private string qPurchase = string.Empty;
	private static Dictionary<string, int> ac;
	
	public bool PurchaseInProgress
	{
		get { return purchaseInProgress; }
	}
	
	// Use this for initialization
	void Start ()
	{
		descriptionLabel.text = defaultDescription;
		
		DD_Inventory.GetCurToolFromStats();
		
		// Grid sizes come from the item counts, and the Update*Panels methods index GridInstances
		// by those same counts, so the two must agree.
		toolGrid.InstantiateElements(DD_Inventory.ToolList.Count);
		boostGrid.InstantiateElements(DD_Inventory.PurchasableBoostsList.Count);
		cashGrid.InstantiateElements(Unibiller.AllPurchasableItems.Length);
		UpdateToolPanels();
		UpdateBoostPanels();
		UpdateCashPanels();
		coinsLabel.text = DD_Stats.CurrentCoins.ToString();
		boostsObject.SetActive(false);
		cashObject.SetActive(false);
		
		// Billing results reach the store through PurchaseManager, which forwards each one here.
		
		purchaseInProgressPanel.SetActive(false);
		insufficientFunds.SetActive(false);
		
		// Unlocks the all-tools achievement when every tool in ToolList is owned; the loop stops
		// at the first unowned tool.
		bool allTools = true;
		for (int i = 0; i < DD_Inventory.ToolList.Count; i++)
		{
			if (!DD_Stats.OwnsItem(DD_Inventory.ToolList[i].id))
			{
				allTools = false;
				break;
			}
		}
		
		if (allTools)
			GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.allTools);
		
	}
	
	void Update()
	{
		// Sends a purchase queued by PurchaseInitiated on the first frame the biller is ready,
		// then clears the queue so the purchase is sent only once.
		if (qPurchase != string.Empty && PurchaseManager.BillerReady)
		{
			Unibiller.initiatePurchase(qPurchase);
			qPurchase = string.Empty;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OptionSelected((int)Options.EXIT);
		}
	}
	
	public override void OptionSelected (int option)
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true, true);
		
		Options e = (Options)option;
        switch (e)
        {
			case Options.EXIT:
                GameManager.LoadLevel("DD_MainMenu");
				break;
		}
	}
	
	/// <summary>
	/// Returns true only when the item was paid for and recorded; both refusals play the CantDoThat
	/// sound and return false.
	/// </summary>
	public bool BuyPressed(DD_Item item)
	{
		//protect against buying more than 99 (rest assured it is allowed in backend, just not UI)
		if (item.isPowerup && DD_Stats.AmountOwned(item.id) >= 99)
		{
			AudioManager.PlayOneShot(DD_SoundBank.CantDoThat, false);
			return false;
		}
		
		//make sure they are allowed to buy more
		if (DD_Stats.CurrentCoins < item.cost)
		{
			AudioManager.PlayOneShot(DD_SoundBank.CantDoThat, false);
			// Hides every tab and shows the insufficient funds panel; ConfirmCreditsPressed then
			// opens the cash tab and CancelCreditsPressed restores curTab.
			cashObject.SetActive(false);
			toolsObject.SetActive(false);
			boostsObject.SetActive(false);
			insufficientFunds.SetActive(true);
			return false;
		}
		
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
		
		prevCoins = DD_Stats.CurrentCoins;
		
		// Deducts the cost by collecting a negative amount; e.g. a balance of 1200 coins and a
		// cost of 500 leaves 700.
		DD_Stats.CollectCoins(-1 * item.cost, false);
		
		DD_Stats.ItemBought(item.id);
		
		UpdateCoinLabel();
		return true;
	}
	
	public void EquipTool(DD_Item item)
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, false);
		
		DD_Inventory.EquipTool(item);
		UpdateToolPanels();
	}
	
	public void ItemSelected(DD_Item item)
	{
		// Selections are ignored while a real-money purchase is pending, so the description keeps
		// its progress text.
		if (purchaseInProgress)
			return;
		
		descriptionLabel.text = item.descriptionText;
		
		// The tools grid is searched when its tab is visible, otherwise the boosts grid; only the
		// panel holding this exact item shows its overlay.
		if (toolsObject.activeSelf)
			for (int i = 0; i < toolGrid.GridInstances.Length; i++)
			{
				DD_ItemPanel panel = toolGrid.GridInstances[i].GetComponent<DD_ItemPanel>();
				panel.overlay.SetActive(panel.Item == item);
			}
		else
			for (int i = 0; i < boostGrid.GridInstances.Length; i++)
			{
				DD_ItemPanel panel = boostGrid.GridInstances[i].GetComponent<DD_ItemPanel>();
				panel.overlay.SetActive(panel.Item == item);
			}
	}
	
	//Used by In App Purchasables
	public void ItemSelected(PurchasableItem item)
	{
		if (purchaseInProgress)
			return;
		
		descriptionLabel.text = item.description;
		
		for (int i = 0; i < cashGrid.GridInstances.Length; i++)
		{
			DD_IAPItemPanel panel = cashGrid.GridInstances[i].GetComponent<DD_IAPItemPanel>();
			panel.overlay.SetActive(panel.Item == item);
		}
	}
	
	private void UpdateToolPanels()
	{
		for (int i = 0; i < DD_Inventory.ToolList.Count; i++)
		{
			toolGrid.GridInstances[i].GetComponent<DD_ItemPanel>().SetItem(DD_Inventory.ToolList[i], i);
			toolGrid.GridInstances[i].GetComponent<UIDragCamera>().draggableCamera = toolCamera.GetComponent<UIDraggableCamera>();
		}
	}
	
	private void UpdateBoostPanels()
	{
		for (int i = 0; i < DD_Inventory.PurchasableBoostsList.Count; i++)
		{
			boostGrid.GridInstances[i].GetComponent<DD_ItemPanel>().SetItem(DD_Inventory.PurchasableBoostsList[i], i);
			boostGrid.GridInstances[i].GetComponent<UIDragCamera>().draggableCamera = boostCamera.GetComponent<UIDraggableCamera>();
		}
	}
	
	private void UpdateCashPanels()
	{
		for (int i = 0; i < cashGrid.GridInstances.Length; i++)
		{
			cashGrid.GridInstances[i].GetComponent<DD_IAPItemPanel>().SetItem(Unibiller.AllPurchasableItems[i], i);
			cashGrid.GridInstances[i].GetComponent<UIDragCamera>().draggableCamera = cashCamera.GetComponent<UIDraggableCamera>();
		}
	}
	
	public void ToolsTabPressed()
	{
		bgSprite.spriteName = "RoundRectOrangeBorder";
		
		// The open tab gets depth -4 and the others lower values, so it draws above them.
		toolsTab.depth = -4;
		boostsTab.depth = -5;
		cashTab.depth = -6;
		
		toolsObject.SetActive(true);
		boostsObject.SetActive(false);
		cashObject.SetActive(false);
		
		descriptionLabel.text = "You can bring one tool with you into the game. Once you buy a tool, you can keep it forever (at the descretion of the M.M.M.)!";
		
		curTab = Tab.TOOL;
	}
	
	public void BoostsTabPressed()
	{
		bgSprite.spriteName = "RoundRectMagentaBorder";
		
		toolsTab.depth = -5;
		boostsTab.depth = -4;
		cashTab.depth = -6;
		
		toolsObject.SetActive(false);
		boostsObject.SetActive(true);
		cashObject.SetActive(false);
		
		descriptionLabel.text = "You can use one of each available type of boost per game. Each one is single use and is consumed when the game starts.";
		
		curTab = Tab.BOOST;
	}
	
	public void CashTabPressed()
	{
		bgSprite.spriteName = "RoundRectYellowBorder";
		
		toolsTab.depth = -6;
		boostsTab.depth = -5;
		cashTab.depth = -4;
		
		toolsObject.SetActive(false);
		boostsObject.SetActive(false);
		cashObject.SetActive(true);
		
		descriptionLabel.text = "Here you will find items that can be purchased with actual currency, including M.M.M. Coins and unlockable items. Making a purchase will also have the added bonus of disabling ads!";
		
		curTab = Tab.COIN;
	}
	
	//Called by In App Purchasables
	
	public void PurchaseInitiated(string id)
	{
		SetPurchaseInProgress(true);
		
		Debug.Log("Purchase initiated for " + id);
		descriptionLabel.text = "Please wait, your purchase request is being processed by the M.M.M. Requisition Office...";
		
		if (PurchaseManager.BillerReady)
			Unibiller.initiatePurchase(id);
		else
			qPurchase = id;
	}
	
	public void PurchaseComplete(PurchasableItem item)
	{
		SetPurchaseInProgress(false);
		UpdateCashPanels();
		
		Debug.Log("Purchase complete");
		descriptionLabel.text = "Your transaction is complete! Thank you for your purchase.";
		
		int prevCoins = DD_Stats.CurrentCoins;
		
		//Allocate purchase
		switch (item.Id)
		{
			case "com.privonor.dailydose.coinssmall":
				DD_Stats.CollectCoins((int)CoinPacks.SMALL, false);
				break;
				
			case "com.privonor.dailydose.coinsmedium":
				DD_Stats.CollectCoins((int)CoinPacks.MEDIUM, false);
				break;
				
			case "com.privonor.dailydose.coinslarge":
				DD_Stats.CollectCoins((int)CoinPacks.LARGE, false);
				break;
				
			case "com.privonor.dailydose.coinsextralarge":
				DD_Stats.CollectCoins((int)CoinPacks.EXTRA_LARGE, false);
				break;
				
			case "com.privonor.dailydose.coinslargest":
				DD_Stats.CollectCoins((int)CoinPacks.LARGEST, false);
				break;
		}
		
		UpdateCoinLabel();
	}
	
	public void PurchaseCanceled(PurchasableItem item)
	{
		SetPurchaseInProgress(false);
		
		Debug.Log("Purchase canceled");
		descriptionLabel.text = "Your purchase was canceled. You have not been charged for the transaction.";
	}
	
	public void PurchaseFailed(PurchasableItem item)
	{
		SetPurchaseInProgress(false);
		
		Debug.Log("Purchase failed");
		descriptionLabel.text = "Your transaction failed. I just don't know what went wrong...";
	}
	
	private void SetPurchaseInProgress(bool on)
	{
		// The flag blocks both ItemSelected overloads, and disabling UIDragCamera on each cash
		// panel stops the cash grid being dragged while the request is pending.
		purchaseInProgress = on;
		purchaseInProgressPanel.SetActive(on);
		
		for (int i = 0; i < cashGrid.GridInstances.Length; i++)
		{
			cashGrid.GridInstances[i].GetComponent<UIDragCamera>().enabled = !on;
		}
	}
	
	private void UpdateCoinLabel()
	{
		coinsLabel.text = DD_Stats.CurrentCoins.ToString();
		if (prevCoins < DD_Stats.CurrentCoins) {
		}
		else if (prevCoins > DD_Stats.CurrentCoins) {
		}
	}
	
	private void ConfirmCreditsPressed()
	{
		insufficientFunds.SetActive(false);
		CashTabPressed();
	}
	
	private void CancelCreditsPressed()
	{
		insufficientFunds.SetActive(false);
		// Reopens whichever tab was current before the funds check, which also restores that tab's
		// intro description text.
		if (curTab == Tab.BOOST)
		{
			BoostsTabPressed();
		}
		else if (curTab == Tab.TOOL)
		{
			ToolsTabPressed();
		}
		else if (curTab == Tab.COIN)
		{
			CashTabPressed();
		}
	}
}
