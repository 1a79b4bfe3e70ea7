// Stand-in for Unibill's Unibiller (the billing plug-in is not on this machine): ready at once; every purchase and restore answers unpaid.
using System;
using System.Collections.Generic;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	// The store's products, set up by the player (or a test) before the store is shown; empty by
	// default. AllPurchasableItems lists them in this order.
	public static readonly List<PurchasableItem> Catalogue = new List<PurchasableItem>();

	// Items asked for by an id the catalogue lacks, made once so the same id gives the same item.
	static readonly Dictionary<string, PurchasableItem> extraItems = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static PurchasableItem[] AllPurchasableItems
	{
		get { return Catalogue.ToArray(); }
	}

	// Reports ready (SUCCESS) at once, to the handlers attached before the call.
	public static void Initialise()
	{
		UnityEngine.Debug.Log("Unibiller: initialised (" + Catalogue.Count + " items)");
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	// No store can take money here: the purchase fails. The answer comes on a later frame, as a
	// store's would, so the caller finishes what it does after asking first.
	public static void initiatePurchase(string purchasableId)
	{
		PurchasableItem item = ItemFor(purchasableId);
		UnityEngine.Debug.Log("Unibiller: purchase of " + purchasableId + " asked; no store here, it will fail");
		UnibillAnswer.Later(delegate
		{
			UnityEngine.Debug.Log("Unibiller: purchase of " + item.Id + " failed (unpaid)");
			if (onPurchaseFailed != null)
				onPurchaseFailed(item);
		});
	}

	// Nothing to restore: answers false on a later frame.
	public static void restoreTransactions()
	{
		UnityEngine.Debug.Log("Unibiller: restore asked; no store here, nothing restored");
		UnibillAnswer.Later(delegate
		{
			if (onTransactionsRestored != null)
				onTransactionsRestored(false);
		});
	}

	// How many paid purchases of this id were recorded: 0 unless a test recorded one.
	public static int GetPurchaseCount(string purchasableId)
	{
		int count;
		if (purchasableId != null && purchaseCounts.TryGetValue(purchasableId, out count))
			return count;
		return 0;
	}

	// TEST ONLY: records a paid purchase of this id (its count goes up by one) and raises
	// onPurchaseComplete with the item at once, as a paid store purchase would. Nothing in the
	// game or the player calls this.
	public static void RecordPaidPurchaseForTest(string purchasableId)
	{
		PurchasableItem item = ItemFor(purchasableId);
		purchaseCounts[item.Id] = GetPurchaseCount(item.Id) + 1;
		UnityEngine.Debug.Log("Unibiller: paid purchase of " + item.Id + " recorded (test)");
		if (onPurchaseComplete != null)
			onPurchaseComplete(item);
	}

	// Forgets handlers, catalogue and counts (tests boot many times in one process).
	public static void Reset()
	{
		onBillerReady = null;
		onPurchaseComplete = null;
		onPurchaseCancelled = null;
		onPurchaseFailed = null;
		onTransactionsRestored = null;
		Catalogue.Clear();
		extraItems.Clear();
		purchaseCounts.Clear();
	}

	static PurchasableItem ItemFor(string id)
	{
		if (id == null)
			id = "";
		for (int i = 0; i < Catalogue.Count; i++)
		{
			if (Catalogue[i] != null && Catalogue[i].Id == id)
				return Catalogue[i];
		}
		PurchasableItem item;
		if (!extraItems.TryGetValue(id, out item))
		{
			item = new PurchasableItem(id, id, "", PurchaseType.CONSUMABLE);
			extraItems[id] = item;
		}
		return item;
	}
}
