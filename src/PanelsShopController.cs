/*
 * Drives a pre-game shop of three panels shown one at a time: weapons, then ammo only when the
 * selected weapon is WEAPON4, then power-ups, after which the game is started. Each instance acts
 * as either the forward or the back button, chosen by the forward flag, and rewrites both button
 * labels to match the panel now shown. Going back from the weapons panel leaves for the menu in
 * survival or the map otherwise. Game over and restart events return everything to the weapons
 * panel.
 */
using UnityEngine;
using Bigfoot;

public class PanelsShopController : MonoBehaviour {

	//Pointers to the child objects
	public GameObject weapons;
	public GameObject ammos;
	public GameObject powerUps;

	//Objects that will change when activating both Start and Back
	public GameObject[] objectsToShow;
	public GameObject[] objectsToHide;
	public BuyWithCoinsPowerUp[] toReset;

	//Might trigger this script
	public SurvivalController survivalController;
	public SurvivalLevelController levelController;
	public BossController bossController;

	public UILabel forwardLabel;
	public UILabel backLabel;
	
	/// <summary>
	/// True makes this a Next/Play button, false a back button.
	/// </summary>
	public bool forward = true;

	void Start() {
		// Subscribed in Start and removed in OnDestroy, so the reset still runs while this object
		// is inactive.
		GameEvents.OnGameOver += this.Reset;
		GameEvents.OnRestart += this.Reset;

		if (forward)
			forwardLabel.text = "Next";
		else if (survivalController)
			backLabel.text = "Menu";
		else
			backLabel.text = "Map";
	}

	void OnDestroy() {
		GameEvents.OnGameOver -= this.Reset;
		GameEvents.OnRestart -= this.Reset;
	}
	
	void OnClick() {
		if (forward) {
			if (weapons.activeSelf) {
				weapons.SetActive(false);
				// These two scenes read the selected weapon from the WeaponCampaign preference and
				// all others from CURRENT_WEAPON; only WEAPON4 gets the ammo step.
				if (Application.loadedLevelName == "SurvivalLevelMode" || Application.loadedLevelName == "SurvivalBoss") {
					if (PlayerPrefs.GetString("WeaponCampaign", string.Empty) == InventoryController.WeaponsEnum.WEAPON4.ToString()) {						ammos.SetActive(true);
						backLabel.text = "Back";
					} else {
						powerUps.SetActive(true);
						backLabel.text = "Back";
						forwardLabel.text = "Play";
					}
				} else {
					if (PlayerPrefs.GetString(PlayerPrefsKeys.CURRENT_WEAPON.ToString(), string.Empty) == InventoryController.WeaponsEnum.WEAPON4.ToString()) {
						ammos.SetActive(true);
						backLabel.text = "Back";
					} else {
						powerUps.SetActive(true);
						backLabel.text = "Back";
						forwardLabel.text = "Play";
					}
				}
			} else if (ammos.activeSelf) {
				ammos.SetActive(false);
				powerUps.SetActive(true);
				backLabel.text = "Back";
				forwardLabel.text = "Play";
			//Start Play
			} else if (powerUps.activeSelf) {
				// Entering play hides the shop objects and shows the gameplay ones; Reset reverses
				// this.
				foreach(GameObject g in objectsToHide) {
					g.SetActive(false);
				}

				foreach(GameObject g in objectsToShow) {
					g.SetActive(true);
				}

				// Starts whichever controller is set, checking survival first and then level;
				// bossController must be set when both are null.
				if (survivalController != null)
					survivalController.StartGame();
				else if (levelController != null)
					levelController.StartGame();
				else
					bossController.StartGame();
			}
		} else {
			//Start back
			if (weapons.activeSelf) {
				//SURVIVAL
				if (survivalController) {
					GeneralEventSystem.Instance.LoadLevel("Menu");
				//CAMPAIGN
				} else {
					GeneralEventSystem.Instance.LoadLevel("Map");
				}
			} else if (ammos.activeSelf) {
				ammos.SetActive(false);
				weapons.SetActive(true);
				if (survivalController) {
					backLabel.text = "Menu";
				} else {
					backLabel.text = "Map";
				}
			} else if (powerUps.activeSelf) {
				powerUps.SetActive(false);
				// Mirrors the forward path: going back from power-ups returns to ammo only for
				// WEAPON4, otherwise to weapons.
				if (Application.loadedLevelName == "SurvivalLevelMode" || Application.loadedLevelName == "SurvivalBoss") {
					if (PlayerPrefs.GetString("WeaponCampaign", string.Empty) == InventoryController.WeaponsEnum.WEAPON4.ToString()) {
						ammos.SetActive(true);
						forwardLabel.text = "Next";
					} else {
						weapons.SetActive(true);
						if (survivalController) {
							backLabel.text = "Menu";
						} else {
							backLabel.text = "Map";
						}
						forwardLabel.text = "Next";
					}
				} else {
					if (PlayerPrefs.GetString(PlayerPrefsKeys.CURRENT_WEAPON.ToString(), string.Empty) == InventoryController.WeaponsEnum.WEAPON4.ToString()) {
						ammos.SetActive(true);
						forwardLabel.text = "Next";
					} else {
						weapons.SetActive(true);
						if (survivalController) {
							backLabel.text = "Menu";
						} else {
							backLabel.text = "Map";
						}
						forwardLabel.text = "Next";
					}
				}
			}
		}
	}

	public void Reset() {
		// toReset may be null and is then skipped, but objectsToHide and objectsToShow must be
		// assigned.
		if (toReset != null) {
			foreach(BuyWithCoinsPowerUp bcpu in toReset) {
				bcpu.Reset();
			}
		}

		foreach(GameObject g in objectsToHide) {
			g.SetActive(true);
		}
		
		foreach(GameObject g in objectsToShow) {
			g.SetActive(false);
		}

		weapons.SetActive(true);
		ammos.SetActive(false);
		powerUps.SetActive(false);
		if (survivalController) {
			backLabel.text = "Menu";
		} else {
			backLabel.text = "Map";
		}
		forwardLabel.text = "Next";
	}
}
