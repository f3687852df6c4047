using UnityEngine;

/// <summary>
/// Holds the airstrikes of one run: each "Airstrike" purchase or pick-up adds its value and each
/// airstrike spends one. With none held the button loses its collider and fades to half alpha.
/// </summary>
public class AirstrikeSystem : MonoBehaviour {

	/// <summary>
	/// Seconds of sweeps, one a second.
	/// </summary>
	public float duration = 3f;
	public GameObject button;
	private int amount;

	void OnEnable()
	{
		Reset();
		GameEvents.OnAirstrike += Airstrike;
		GameEvents.OnPowerUpBought += CheckAirstrike;
		// Purchases last one run, as PowerUps keeps them.
		GameEvents.OnGameOver += Reset;
		GameEvents.OnRestart += Reset;
	}

	void OnDisable()
	{
		GameEvents.OnAirstrike -= Airstrike;
		GameEvents.OnPowerUpBought -= CheckAirstrike;
		GameEvents.OnGameOver -= Reset;
		GameEvents.OnRestart -= Reset;
	}

	void Airstrike()
	{
		amount--;
		if (amount <= 0)
		{
			Reset();
		}
	}

	/// <summary>
	/// Only "Airstrike" purchases count; any amount re-enables the button and restores full alpha.
	/// </summary>
	void CheckAirstrike(string key, int value)
	{
		if (key == "Airstrike")
		{
			amount += value;
			button.collider.enabled = true;
			TweenAlpha.Begin(button, .5f, 1f);
		}
	}

	public void Reset()
	{
		amount = 0;
		button.collider.enabled = false;
		TweenAlpha.Begin(button, .5f, .5f);
	}
}
