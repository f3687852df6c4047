/*
 * Ammo counterpart of Equip: the label reads "LOADED" when this ammo is the saved current ammo, is
 * updated by ammo-equip events and is read again from saved preferences on restart. A click only
 * raises the equip event.
 */
using UnityEngine;
using Bigfoot;

public class EquipAmmo : MonoBehaviour {

	public Ammo AmmoId;
	public UILabel Description;
	
	void Start () {
		InventoryEvents.OnAmmoEquiped += AmmoEquiped;
		GameEvents.OnRestart += Reset;

		if(PlayerPrefs.GetString( PlayerPrefsKeys.CURRENT_AMMO.ToString(),string.Empty) == AmmoId.ToString()){
			Description.text = "LOADED";
		}
		else{
			Description.text = "SELECT";
		}
	}
	
	void AmmoEquiped (string id) {
		if(id == AmmoId.ToString()){
			Description.text = "LOADED";
		}
		else{
			Description.text = "SELECT";
		}
	}
	void OnDestroy () {
		InventoryEvents.OnAmmoEquiped -= AmmoEquiped;
		GameEvents.OnRestart -= Reset;
	}
	/// <summary>
	/// On restart the label follows the saved current ammo rather than the last equip event.
	/// </summary>
	void Reset()
	{

		if(PlayerPrefs.GetString( PlayerPrefsKeys.CURRENT_AMMO.ToString(),string.Empty) == AmmoId.ToString()){
			Description.text = "LOADED";
		}
		else{
			Description.text = "SELECT";
		}
	}
	void OnClick () {
		InventoryEvents.EquipAmmo(AmmoId.ToString());
	}
}
