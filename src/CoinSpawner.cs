/*
 * Singleton that bursts pooled coins and instantiated power-ups from a point with random upward
 * forces. The number of coins comes from minCoins and maxCoins. Buying a "Coins" power-up
 * multiplies both, and game over or restart sets them back to the values captured in Start.
 * Interrogation events switch coin spawning on and off through _active.
 */
using UnityEngine;
using System.Collections;
using Bigfoot;

public class CoinSpawner : Singleton<CoinSpawner> {

    public ObjectPool pool;
    int startMinCoins;
    int startMaxCoins;

    public int minCoins = 10;
	public int maxCoins = 15;
	public float secondsBetweenCoins = 0.3f;

	public int minXForce = -50;
	public int maxXForce = 50;
	public int minYForce = 350;
	public int maxYForce = 450;

    /// <summary>
    /// Starts true; InterrogationEnded and InterrogationNoStarted turn it off, and
    /// InterrogationStarted turns it back on.
    /// </summary>
    private bool _active = true;

    void Start() {
        startMinCoins = minCoins;
        startMaxCoins = maxCoins;
    }

    public void OnEnable() {
        GameEvents.OnPowerUpBought += CheckCoins;
        GameEvents.OnInterrogationEnded += InterrogationEnded;
        GameEvents.OnInterrogationStarted += InterrogationStarted;
        GameEvents.OnInterrogationNoStarted += InterrogationEnded;
        GameEvents.OnGameOver += Reset;
        GameEvents.OnRestart += Reset;
    }

	public void OnDisable() {
        GameEvents.OnPowerUpBought -= CheckCoins;
        GameEvents.OnInterrogationEnded -= InterrogationEnded;
        GameEvents.OnInterrogationStarted -= InterrogationStarted;
        GameEvents.OnInterrogationNoStarted -= InterrogationEnded;
        GameEvents.OnGameOver -= Reset;
        GameEvents.OnRestart -= Reset;
    }

    void InterrogationStarted() {
        _active = true;
    }

    void InterrogationEnded() {
        _active = false;
    }

    void CheckCoins(string key, int value) {
        if (key == "Coins") {
            // Purchases compound: with value 2, minCoins 10 becomes 20, then 40 after a second
            // purchase, until Reset restores it.
            minCoins *= value;
            maxCoins *= value;
        }
    }

    void Reset() {
        minCoins = startMinCoins;
        maxCoins = startMaxCoins;
    }

    public void SpawnPowerUp(GameObject prefab, Vector3 spawnPosition) {

        // Power-ups are instantiated directly rather than taken from the pool.
        GameObject go = (GameObject)Instantiate(prefab, spawnPosition, Quaternion.identity);

        int xForce = NGUITools.RandomRange(minXForce, maxXForce);
        int yForce = NGUITools.RandomRange(minYForce, maxYForce);
        go.rigidbody2D.AddForce(new Vector2(xForce, yForce));

    }

	public void SpawnCoins(Vector3 spawnPosition, float percentage){
        if (_active) { StartCoroutine(InstatiateCoins(spawnPosition, percentage)); }
		
	}

	private IEnumerator InstatiateCoins(Vector3 v,float percentage){
        

        v = new Vector3(v.x, v.y, 0);

		int coins = NGUITools.RandomRange(minCoins,maxCoins);
		// Scales by percentage and adds one, so at least one coin falls: 12 coins at 0.5 gives
		// floor(6 + 1) = 7, and a percentage of 0 gives 1.
		coins = (int) Mathf.Floor((coins * percentage)+1);

        // All coins are placed and pushed in the same frame; the coroutine yields only once, after
        // the loop.
        for (int i = 0; i < coins; i++) {
            GameObject go = pool.GetObjectForType("coin", false, string.Empty);
            go.transform.position = v;
            int xForce = NGUITools.RandomRange(minXForce, maxXForce);
            int yForce = NGUITools.RandomRange(minYForce, maxYForce);
            go.rigidbody2D.AddForce(new Vector2(xForce, yForce));
        }
        yield return null;
	}
}
