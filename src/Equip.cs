/*
 * Equip button whose label reads "LOADED" for the weapon saved as current and "SELECT" otherwise,
 * kept in step by weapon-equip events.
 */
using UnityEngine;
using Bigfoot;

public class Equip : MonoBehaviour {

	public InventoryController.WeaponsEnum WeaponId;
	public UILabel Description;
	public Ammo defaultAmmo;

	void Start () {
		InventoryEvents.OnWeaponEquip += WeaponEquiped;

		if(PlayerPrefs.GetString( PlayerPrefsKeys.CURRENT_WEAPON.ToString(),string.Empty) == WeaponId.ToString()){
			Description.text = "LOADED";
		}
		else{
			Description.text = "SELECT";
		}
	}

	void WeaponEquiped (string id) {
		if(id == WeaponId.ToString()){
			Description.text = "LOADED";
		}
		else{
			Description.text = "SELECT";
		}
	}
	void OnClick () {
		InventoryEvents.EquipWeapon(WeaponId.ToString());
		// WEAPON4 keeps whatever ammo is already equipped; every other weapon switches to its
		// defaultAmmo.
		if(WeaponId != InventoryController.WeaponsEnum.WEAPON4)
		{
			InventoryEvents.EquipAmmo(defaultAmmo.ToString());	
		}
		
	}

	void OnDestroy () {
		InventoryEvents.OnWeaponEquip -= WeaponEquiped;
	}
}
