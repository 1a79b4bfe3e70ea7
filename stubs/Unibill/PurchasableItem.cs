// Stand-in for Unibill's PurchasableItem (the billing plug-in is not on this machine): one product of the store catalogue.
public class PurchasableItem
{
	// For the player's catalogue (Unibiller.Catalogue).
	public PurchasableItem(string id, string name, string description, PurchaseType purchaseType)
	{
		Id = id;
		this.name = name;
		this.description = description;
		PurchaseType = purchaseType;
	}

	public string Id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public PurchaseType PurchaseType { get; private set; }

	public override string ToString()
	{
		return Id;
	}
}
