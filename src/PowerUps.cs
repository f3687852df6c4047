/*
 * Holds the power-up state as a key-to-int Hashtable, filled with defaults in Start, overwritten
 * by each OnPowerUpBought event and restored to the defaults on game over or restart.
 */
using UnityEngine;
using System.Collections;
using Bigfoot;

public class PowerUps : Singleton<PowerUps> {

	//Relates key name (Airstrike, ...) to value 0 not purchased, 1 purchased, 2 always purchased
	public Hashtable ht;

	public enum KeyEnum {
		Airstrike,
		Points,
		Lives,
		Coins,
		Tilt
	}

	// Use this for initialization
	void Start () {
		ht = new Hashtable();
		ht.Add("Airstrike", 0);
		ht.Add("Points", 1);
		ht.Add("Lives", 0);
		ht.Add("Coins", 1);
		ht.Add("Tilt", 0);
	}
	
	void OnEnable() {
		GameEvents.OnPowerUpBought += SetPowerUp;
		GameEvents.OnGameOver += this.Reset;
		GameEvents.OnRestart += this.Reset;
	}
	
	void OnDisable() {
		GameEvents.OnPowerUpBought -= SetPowerUp;
		GameEvents.OnGameOver -= this.Reset;
		GameEvents.OnRestart -= this.Reset;
	}

	void SetPowerUp(string key, int value) {
		// The Hashtable indexer adds unknown keys, and Reset leaves those extra keys in place.
		ht[key] = value;
	}

	void Reset() {
		ht["Airstrike"] = 0;
		ht["Points"] = 1;
		ht["Lives"] = 0;
		ht["Coins"] = 1;
		ht["Tilt"] = 0;
	}
}
