/*
 * Adds the quantity of each successful store purchase to the saved coin total and sends the new
 * total to the server.
 */
using UnityEngine;
using Bigfoot;

public class CoinsBought : MonoBehaviour {

	void Start () {
		BFStoreEvents.OnItemPurchaseSucceed += CheckCoins;
	}
	
	void OnDestroy () {
		BFStoreEvents.OnItemPurchaseSucceed -= CheckCoins;
	}

	void CheckCoins (Item item) {
		int coins = PlayerPrefs.GetInt("Coins", 0);
		coins += item.Quantity;

		PlayerPrefs.SetInt("Coins", coins);
		Bigfoot.Singleton<BeatTerrorismAPI>.Instance.UpdateCoinsInServer(coins);

		// The achievement bands test the new total, not the amount bought: 4800 coins plus 500
		// gives 5300, inside the 5000 to 9999 band; any total falls in at most one band.
		if(FB.IsLoggedIn == true){
			if(coins >= 5000 && coins < 10000){
				Bigfoot.Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/Bought5000Coins.html");
			}
			
			if(coins >= 10000 && coins < 50000){
				Bigfoot.Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/Bought10000Coins.html");
			}
			
			if(coins >= 50000 && coins < 100000){
				Bigfoot.Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/Bought50000Coins.html");
			}
			
			if(coins >= 100000){
				Bigfoot.Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/Bought100000Coins.html");
			}
		}
		
	}
}
