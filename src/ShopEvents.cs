/*
 * Event hub for changes to the coin balance; Coin raises it with its coinAmount when collected.
 */
using UnityEngine;
using System;
using Bigfoot;

public class ShopEvents : Singleton<ShopEvents> {

    public static Action<int> OnCoinBalanceChanged;
    public void CoinBalanceChanged(int coinsChange) { if (OnCoinBalanceChanged != null) { OnCoinBalanceChanged(coinsChange); } }
}
