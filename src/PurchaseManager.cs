/*
 * Connects billing events to the game. Startup subscribes the handlers and initialises the biller,
 * and onInitialised records whether the biller is ready. Each purchase outcome finds a store menu,
 * caches it and notifies it. Only when no store menu exists does it fall back to the game mode
 * menu, which gets a pass or coin callback depending on the item ID.
 */
using UnityEngine;

public class PurchaseManager : Manager {

	public static PurchaseManager instance;

	DD_StoreMenu menu;
	DD_GameModeMenu modeMenu;

	bool billerReady;
	/// <summary>
	/// Reads through the static instance, so Awake must have run first. Stays false until
	/// initialisation reports SUCCESS or SUCCESS_WITH_ERRORS.
	/// </summary>
	public static bool BillerReady{ get{return instance.billerReady;}}

	void Awake(){
		if(instance==null)
			instance = this;
	}
	
	void Start () {
	}
	
	void Update () {

	}

	public override void Startup(){
		base.Startup();

		Unibiller.onBillerReady += onInitialised;
		Unibiller.onPurchaseComplete +=PurchaseComplete;
		Unibiller.onPurchaseCancelled += PurchaseCanceled;
		Unibiller.onPurchaseFailed += PurchaseFailed;
		Unibiller.onTransactionsRestored += TransactionsRestored;
		Unibiller.Initialise();
	}

	void TransactionsRestored(bool successful){
		DD_OptionsMenu opMenu = (DD_OptionsMenu)FindObjectOfType(typeof(DD_OptionsMenu));
		if(opMenu)
			opMenu.TransactionsRestored(successful);
	}

	void onInitialised(UnibillState result){
		switch(result){
			// ERROR leaves billerReady false.
			case UnibillState.ERROR:
				Debug.Log("Unibill Error!");
				break;
			case UnibillState.SUCCESS:
				Debug.Log("Unibill Success!");
				billerReady = true;
				break;
			case UnibillState.SUCCESS_WITH_ERRORS:
				Debug.Log("Unibill Success (with errors)!");
				billerReady = true;
				break;
		}
    }
	
	void PurchaseComplete(PurchasableItem item){
		Debug.Log("Purchase Manager: Purchase complete");
		// Counts every completed purchase and requests the first-purchase achievement unlock each
		// time.
		DD_Stats.CashPurchases++;
		GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.firstCoinPurchase);

		if(item.Id == "com.privonor.dailydose.pass"){
			DD_Stats.GameModePass = 1;
		}
		else if(item.Id == "com.privonor.dailydose.coinmulti"){
			DD_Stats.CoinMulti = 1;
		}

		// Once found, the store menu is kept, so later events skip the scene search.
		if(menu==null)
			menu = (DD_StoreMenu)FindObjectOfType(typeof(DD_StoreMenu));
		if(menu)
			menu.PurchaseComplete(item);
		else {
			if(modeMenu==null)
				modeMenu = (DD_GameModeMenu)FindObjectOfType(typeof(DD_GameModeMenu));
			if(modeMenu){
				// Any item other than the pass, including the coin multiplier, is reported through
				// CoinsPurchased.
				if(item.Id == "com.privonor.dailydose.pass"){
					modeMenu.PassPurchased();
				}
				else {
					modeMenu.CoinsPurchased();
				}
			}
		}

		// Saves even when no menu was found to notify.
		DD_Stats.SaveStats(false);
	}
	
	
	/// <summary>
	/// Uses the same menu routing as PurchaseComplete but changes no stats.
	/// </summary>
	void PurchaseCanceled(PurchasableItem item){
		Debug.Log("Purchase Manager: Purchase cancelled");

		if(menu==null)
			menu = (DD_StoreMenu)FindObjectOfType(typeof(DD_StoreMenu));
		if(menu)
			menu.PurchaseCanceled(item);
		else {
			if(modeMenu==null)
				modeMenu = (DD_GameModeMenu)FindObjectOfType(typeof(DD_GameModeMenu));
			if(modeMenu){
				if(item.Id == "com.privonor.dailydose.pass"){
					modeMenu.PassPurchaseCanceled();
				}
				else {
					modeMenu.CoinPurchaseCanceled();
				}
			}
		}
	}
	
	/// <summary>
	/// Same routing again, with the failure callbacks.
	/// </summary>
	void PurchaseFailed(PurchasableItem item){
		Debug.Log("Purchase Manager: Purchase failed");

		if(menu==null)
			menu = (DD_StoreMenu)FindObjectOfType(typeof(DD_StoreMenu));
		if(menu)
			menu.PurchaseFailed(item);
		else {
			if(modeMenu==null)
				modeMenu = (DD_GameModeMenu)FindObjectOfType(typeof(DD_GameModeMenu));
			if(modeMenu){
				if(item.Id == "com.privonor.dailydose.pass"){
					modeMenu.PassPurchaseFailed();
				}
				else {
					modeMenu.CoinPurchaseFailed();
				}
			}
		}
	}

}
