using System.Collections.Generic;
using Bigfoot;

public class Store : Singleton<Store> {

	/// <summary>
	/// Asks the billing service what the player owns and reports each owned item as purchased.
	/// </summary>
	public void RestoreTransactions() {
		foreach (KeyValuePair<string, int> owned in Billing.RestorePurchases()) {
			BFStoreEvents.ItemPurchaseSucceed(new Item(owned.Key, owned.Value));
		}
	}
}
