using UnityEngine;

/// <summary>
/// Runs the boss scene: it equips the campaign's weapon and ammo as SurvivalLevelController does and
/// keeps "WeaponCampaign" in step with each equip; its shop starts the game, and a continue after
/// game over goes on with fresh lives.
/// </summary>
public class BossController : MonoBehaviour {

	public GameObject shop;
	public LifeSystem lifeSystem;

	void Start() {
		// After a won level the saved loadout, else the default weapon and ammo.
		if (PlayerPrefs.GetInt("LevelWon", 0) == 1) {
			InventoryEvents.EquipWeapon(PlayerPrefs.GetString("WeaponCampaign"));
			InventoryEvents.EquipAmmo(PlayerPrefs.GetString("AmmoCampaign"));
		} else {
			InventoryEvents.EquipWeapon(InventoryController.WeaponsEnum.WEAPON3.ToString());
			InventoryEvents.EquipAmmo(Ammo.BULLET.ToString());
		}
	}

	void OnEnable() {
		InventoryEvents.OnWeaponEquip += SetWeapon;
	}

	void OnDisable() {
		InventoryEvents.OnWeaponEquip -= SetWeapon;
	}

	void SetWeapon(string w) {
		PlayerPrefs.SetString("WeaponCampaign", w);
	}

	public void StartGame() {
		shop.SetActive(false);
		GameEvents.Instance.GameStart();
	}

	public void Continue() {
		lifeSystem.ManualReset();
		GameEvents.Instance.GameRunning();
	}
}
