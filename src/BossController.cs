using UnityEngine;

/// <summary>
/// Runs the boss scene: its shop starts the game, and a continue after game over goes on with fresh
/// lives.
/// </summary>
public class BossController : MonoBehaviour {

	public GameObject shop;
	public LifeSystem lifeSystem;

	public void StartGame() {
		shop.SetActive(false);
		GameEvents.Instance.GameStart();
	}

	public void Continue() {
		lifeSystem.ManualReset();
		GameEvents.Instance.GameRunning();
	}
}
