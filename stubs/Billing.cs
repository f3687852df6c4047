// Stands in for the app store's billing service: nothing is owned. Only a test's own call to Own
// records a purchase.
using System.Collections.Generic;

public static class Billing
{
    static readonly Dictionary<string, int> owned = new Dictionary<string, int>();

    // The store ids the player owns, with how many each gives.
    public static Dictionary<string, int> RestorePurchases() { return new Dictionary<string, int>(owned); }

    public static void Own(string storeId, int quantity) { owned[storeId] = quantity; }
    public static void Clear() { owned.Clear(); }
}
