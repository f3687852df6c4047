/*
 * Event hub for weapon, server registration, damage, coin pickup and state notifications. Each
 * raise method invokes its delegate only if it has subscribers, and each is called through the
 * singleton instance.
 */
using UnityEngine;
using System;
using Bigfoot;

public class TerroristEvents : Singleton<TerroristEvents>{

    public static Action<int> OnWeaponChanged;
    public void WeaponChanged(int weaponId) { if (OnWeaponChanged != null) { OnWeaponChanged(weaponId); } }

    public static Action OnRegisteredToServer;
    public void RegisteredToServer() { if (OnRegisteredToServer != null) { OnRegisteredToServer(); } }

    public static Action<int> OnWeaponBought;
    public void WeaponBought(int weaponId) { if (OnWeaponBought != null) { OnWeaponBought(weaponId); } }

    public static Action<int> OnDamageTaken;
    public void DamageTaken(int damage) { if (OnDamageTaken != null) { OnDamageTaken(damage); } }

    public static Action OnCoinPickedUp;
    /// <summary>
    /// Coin raises this once for each collected coin tagged "Coin", whether the coin was tapped or
    /// auto-collected.
    /// </summary>
    public void CoinPickedUp() { if (OnCoinPickedUp != null) { OnCoinPickedUp(); } }

    public static Action<int> OnStateChanged;
    public void StateChanged(int state) { if (OnStateChanged != null) { OnStateChanged(state); } }
}
