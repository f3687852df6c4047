/*
 * Tracks the player's lives and a per-life health bar, draining the bar by each LostLife damage
 * while the game runs and taking a life when it empties. Pause stops damage, and start or resume
 * enables it again. Restart and ManualReset restore three full lives, and a Lives power-up adds to
 * the count.
 */
using UnityEngine;

public class LifeSystem : MonoBehaviour {
	public UILabel LifeText;

	public UILabel labelLives;

	private int currentLives;

	public UIProgressBar bar;

	/// <summary>
	/// Starts false, so damage is ignored until a start or running event arrives.
	/// </summary>
	private bool isGameRunning;
	
	private int lives = 3;

	
	void Start () {
		currentLives = lives;
		labelLives.text = currentLives.ToString();
	}
	
	void OnEnable() {
		GameEvents.OnLostLife += this.LostLife;
		GameEvents.OnRestart += this.Reset;
		GameEvents.OnPowerUpBought += this.CheckLives;
		
		GameEvents.OnGameStopped += this.Paused;
		GameEvents.OnGameRunning += this.Resumed;
		GameEvents.OnGameStart += this.Resumed;
	}
	
	void OnDisable() {
		GameEvents.OnLostLife -= this.LostLife;
		GameEvents.OnRestart -= this.Reset;
		GameEvents.OnPowerUpBought -= this.CheckLives;
		
		GameEvents.OnGameStopped -= this.Paused;
		GameEvents.OnGameRunning -= this.Resumed;
		GameEvents.OnGameStart -= this.Resumed;
	}

	void LostLife(float damage) {
		if (isGameRunning) {
			float localVal = bar.value;
			localVal -= damage;
			// Overflow damage carries into the next life: a bar of 0.2 hit for 0.5 gives -0.3,
			// costs a life and leaves the bar at 0.7.
			if (localVal <= 0f) {
				currentLives--;

				labelLives.text = currentLives.ToString();

				//Update life text if 1 life left
				if (labelLives.text == "1") {
					LifeText.text = "Life";
				}

				if (currentLives <= 0) {
					GameEvents.Instance.GameOver();
					bar.value = 0f;
				}
				else
					bar.value = 1f + localVal;
			} else {
				bar.value = localVal;
			}
		}
	}

	public void Reset() {
		lives = 3;
		currentLives = lives;
		labelLives.text = currentLives.ToString();
		LifeText.text = "Lives";
		bar.value = 1f;
	}

	void CheckLives(string key, int value) {
		if (key == "Lives") {
			currentLives += value;
			labelLives.text = currentLives.ToString();
			LifeText.text = "Lives";
		}
	}

	void Paused() {
		isGameRunning = false;
	}
	
	void Resumed() {
		isGameRunning = true;
	}

	public void ManualReset() {
		lives = 3;
		currentLives = lives;
		labelLives.text = currentLives.ToString();
		LifeText.text = "Lives";
		bar.value = 1f;

	}
}
