/*
 * Fires pooled bullets: each ShootingExtras call from the base class spawns a bullet of
 * SelectedAmmo at the shot's X and y -4 and sends it to the shot position with this gun's damage
 * and coin percentage. When CanChangeAmmo is set, the ammo follows the saved CURRENT_AMMO value
 * and each OnAmmoEquiped event, which also saves it.
 */
using UnityEngine;

public class SurvivalGun : SurvivalShoot {

	public string SelectedAmmo;
	public ObjectPool pool;
	public float speed = 5f;
	public bool CanChangeAmmo = true;
	
	void SpawnBullet(){
		var bullet = pool.GetObjectForType(SelectedAmmo,false,string.Empty); 
		bullet.transform.position = new Vector3(position.x, -4f, 0f);
		
		BulletMovement bm = bullet.GetComponent<BulletMovement>();
		bm.damage = this.damage;
		bm.EndPoint = position;
		bm.CoinPercentage = this.CoinPercentage;
	}

	void Awake(){
		InventoryEvents.OnAmmoEquiped += AmmoEquiped;

		if (CanChangeAmmo){
			// Keeps the inspector value of SelectedAmmo when no ammo has been saved.
			SelectedAmmo = PlayerPrefs.GetString(PlayerPrefsKeys.CURRENT_AMMO.ToString(),SelectedAmmo);
		}

	}
	

	void AmmoEquiped(string obj){

		if (CanChangeAmmo){
			SelectedAmmo = obj;
			PlayerPrefs.SetString(PlayerPrefsKeys.CURRENT_AMMO.ToString(), obj);
		}
	}
	override protected void ShootingExtras(){
		SpawnBullet();
	}
}
