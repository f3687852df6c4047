using UnityEngine;
using Bigfoot;

/// <summary>
/// The player's coin balance, kept in PlayerPrefs under "Coins" as CoinsBought keeps it; every
/// ShopEvents.OnCoinBalanceChanged change is applied to it.
/// </summary>
public class InventoryController : Singleton<InventoryController> {

    public enum WeaponsEnum {
        NORMAL,
        WEAPON2,
        WEAPON3,
        WEAPON4,
        WEAPON5,
        // The tilt machine gun: no shop equips it.
        WEAPON6
    }

    public int Coins {
        get { return PlayerPrefs.GetInt("Coins", 0); }
    }

    void OnEnable() {
        ShopEvents.OnCoinBalanceChanged += CoinBalanceChanged;
    }

    void OnDisable() {
        ShopEvents.OnCoinBalanceChanged -= CoinBalanceChanged;
    }

    void CoinBalanceChanged(int coinsChange) {
        PlayerPrefs.SetInt("Coins", Coins + coinsChange);
    }
}
