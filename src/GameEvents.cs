/*
 * Central game event hub built from static Action fields. Each field has a raise method that
 * invokes the delegate only when it has subscribers, so raising an event with no listeners does
 * nothing. Listeners attach with += and detach with -=, as CoinSpawner does in OnEnable and
 * OnDisable. Raise methods declared static are called directly, and the others are called through
 * the singleton instance. Handlers run synchronously, in subscription order, inside the raise
 * call.
 */
using Bigfoot;
using UnityEngine;
using System;

public class GameEvents : Singleton<GameEvents> {

    public static Action OnGameOver;
    /// <summary>
    /// CoinSpawner listens to both game over and restart to restore its starting coin counts.
    /// </summary>
    public void GameOver() { if (OnGameOver != null) { OnGameOver(); } }

    public static Action OnGameStart;
    public void GameStart() { if (OnGameStart != null) { OnGameStart(); } }

    public static Action<float> OnLostLife;
    public void LostLife(float damage) { if (OnLostLife != null) { OnLostLife(damage); } }

    public static Action<int> OnScoredPoint;
    public void ScoredPoint(int pointsToAward) { if (OnScoredPoint != null) { OnScoredPoint(pointsToAward); } }

    public static Action OnGameRunning;
    public void GameRunning() { if (OnGameRunning != null) { OnGameRunning(); } }

    public static Action OnGameStopped;
    public void GameStopped() { if (OnGameStopped != null) { OnGameStopped(); } }

    public static Action OnHit;
    public static void Hit() { if (OnHit != null) { OnHit(); } }

    public static Action OnRestart;
    public void Restart() { if (OnRestart != null) { OnRestart(); } }

    public static Action OnCoinsNeeded;
    public void CoinsNeeded() { if (OnCoinsNeeded != null) { OnCoinsNeeded(); } }

    public static Action<string, int> OnPowerUpBought;
    /// <summary>
    /// CoinSpawner multiplies its coin range by value when key is "Coins"; it ignores other keys.
    /// </summary>
    public void PowerUpBought(string key, int value) { if (OnPowerUpBought != null) { OnPowerUpBought(key, value); } }

    public static Action OnAirstrike;
    public void Airstrike() { if (OnAirstrike != null) { OnAirstrike(); } }

    public static Action OnTilt;
    public void Tilt() { if (OnTilt != null) { OnTilt(); } }

    public static Action OnInterrogationEnded;
    public static void InterrogationEnded() { if (OnInterrogationEnded != null) { OnInterrogationEnded(); } }

    public static Action OnInterrogationStarted;
    public static void InterrogationStarted() { if (OnInterrogationStarted != null) { OnInterrogationStarted(); } }

    public static Action OnInterrogationNoStarted;
    /// <summary>
    /// CoinSpawner treats this the same as InterrogationEnded and stops spawning coins.
    /// </summary>
    public static void InterrogationNoStarted() { if (OnInterrogationNoStarted != null) { OnInterrogationNoStarted(); } }

    public static Action OnGameWon;
    public void GameWon() { if (OnGameWon != null) { OnGameWon(); } }

    public static Action<Vector3, int> OnHitHead;
    /// <summary>
    /// Subscribers receive the hit position and the damage amount exactly as the caller passes
    /// them.
    /// </summary>
    public static void HitHead(Vector3 pos, int dmg) { if (OnHitHead != null) { OnHitHead(pos, dmg); } }

    public static Action OnHitLeftArm;
    public static void HitLeftArm() { if (OnHitLeftArm != null) { OnHitLeftArm(); } }

    public static Action OnHitRightArm;
    public static void HitRightArm() { if (OnHitRightArm != null) { OnHitRightArm(); } }

    public static Action<GameObject> OnWeaponActive;
    public static void WeaponActive(GameObject go) { if (OnWeaponActive != null) { OnWeaponActive(go); } }

    public static Action<GameObject> OnPositionAvailable;
    public static void PositionAvailable(GameObject go) { if (OnPositionAvailable != null) { OnPositionAvailable(go); } }
}
