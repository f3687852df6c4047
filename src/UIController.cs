/*
 * Shows and hides panels as GameEvents fire, subscribing only while the component is enabled. Game
 * over shows its panel, then starts a fade a second later. Running and game start hide panels, and
 * a coins request shows the out-of-coins panel with the black tile.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
	public GameObject ShopPanel;
	public GameObject GameOverPanel;
	public GameObject OutOfCoinsPanel;
	public GameObject CoinsPanel;
	public GameObject blacktile;
	public GameObject info;

	void OnEnable()
	{
		GameEvents.OnGameOver += GameOver;
		GameEvents.OnGameRunning += Running;
		GameEvents.OnCoinsNeeded += ShowOutOfCoinsPanel;
		GameEvents.OnGameStart += StartLevel;
	}

	void OnDisable()
	{
		GameEvents.OnGameOver -= GameOver;
		GameEvents.OnGameRunning -= Running;
		GameEvents.OnCoinsNeeded -= ShowOutOfCoinsPanel;
		GameEvents.OnGameStart -= StartLevel;
	}

	void GameOver()
	{
		if (GameOverPanel != null)
		{
			GameOverPanel.SetActive(true);
			// The delay is set up by method name through Invoke, so renaming StartTweenAlpha
			// silently stops the fade from ever being enabled.
			Invoke("StartTweenAlpha", 1.0f);
		}
	}

	void StartTweenAlpha()
	{
		GameOverPanel.GetComponentInChildren<TweenAlpha>().enabled = true;
	}

	void Running()
	{
		TweenPosition ShopPanelPosition = ShopPanel.GetComponent<TweenPosition>();
		if (ShopPanelPosition != null)
		{
			// Rewinds the shop's slide so that it replays from its start position the next time it
			// is shown.
			ShopPanelPosition.ResetToBeginning();
		}
		ShopPanel.SetActive(false);
		if (GameOverPanel != null)
		{
			GameOverPanel.SetActive (false);
		}
	}

	void Restarting()
	{
		ShopPanel.SetActive(true);
		CoinsPanel.SetActive(true);
		info.SetActive(true);
	}

	void StartLevel()
	{
		CoinsPanel.SetActive(false);
	}

	void ShowOutOfCoinsPanel()
	{
		blacktile.SetActive(true);
		OutOfCoinsPanel.SetActive(true);
	}

	void ShowCoinsPanel()
	{
		OutOfCoinsPanel.SetActive(false);
		CoinsPanel.SetActive(true);
		CoinsPanel.GetComponent<TweenPosition>().Toggle();
	}

	void HideBlacktile()
	{
		blacktile.SetActive(false);
	}
}
