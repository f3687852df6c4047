/*
 * ItemPurchaseSucceed hands a purchased item to any OnItemPurchaseSucceed subscribers.
 */
using System;

public static class BFStoreEvents {

    public static Action<Item> OnItemPurchaseSucceed;
    public static void ItemPurchaseSucceed(Item item) { if (OnItemPurchaseSucceed != null) { OnItemPurchaseSucceed(item); } }
}
