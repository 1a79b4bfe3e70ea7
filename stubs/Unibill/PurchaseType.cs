// Stand-in for Unibill's PurchaseType (the billing plug-in is not on this machine).
public enum PurchaseType
{
	CONSUMABLE,
	NON_CONSUMABLE,
}
