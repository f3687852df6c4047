/*
 * Shop button that buys an ammo type once; a stored value of 1 under the ammo's name marks it as
 * owned and shows the equip button instead on later starts. BURGUER is treated as owned without a
 * purchase and is equipped on every Start.
 */
using UnityEngine;
using Bigfoot;

public class BuyWithCoinsAmmo : MonoBehaviour {

    public Ammo AmmoId;
    public GameObject EquipButton;
    public int CoinsAmount;

 	InventoryController inventory;

    void Start()
    {
        inventory = Singleton<InventoryController>.Instance;
        int loaded = PlayerPrefs.GetInt(AmmoId.ToString(), 0);
        if(AmmoId == Ammo.BURGUER)
        {
            InventoryEvents.EquipAmmo(AmmoId.ToString()); 
        }

        if (loaded == 1 || AmmoId == Ammo.BURGUER)
        {
            gameObject.SetActive(false);
            EquipButton.SetActive(true);
        }		
    }

    void OnClick()
    {
        if (CoinsAmount <= inventory.Coins)
        {
            // A zero price skips the balance event but still marks the ammo as bought and equips
            // it.
            if(CoinsAmount > 0)
            {
            	Singleton<ShopEvents>.Instance.CoinBalanceChanged(-1 * CoinsAmount);
            }
            
			PlayerPrefs.SetInt(AmmoId.ToString(), 1);
			PlayerPrefs.SetString(PlayerPrefsKeys.CURRENT_AMMO.ToString(), AmmoId.ToString());

			InventoryEvents.EquipAmmo(AmmoId.ToString());
            gameObject.SetActive(false);
            EquipButton.SetActive(true);            
        }
        else
        {
            Debug.Log("Not Enough Coins");
        }
    }
}
