/*
 * Shop button that buys a weapon with coins, then hides itself and shows the matching equip
 * button. A per-run "CoinsUsed" total, reset in Awake and on restart or game over, is credited
 * against each purchase, so switching weapons within a run charges only the price difference.
 * Equip events raised elsewhere bring the buy button back whenever a different weapon is equipped.
 */
using UnityEngine;
using Bigfoot;

public class BuyWithCoins : MonoBehaviour
{
    public InventoryController.WeaponsEnum Weapon;
    public GameObject EquipButton;
    public int CoinsAmount;
    public Ammo defaultAmoo;
    public UILabel label;

    InventoryController inventory;

    void Awake()
    {
        PlayerPrefs.SetInt("CoinsUsed", 0);
    }
    void Start()
    {
        label.text = CoinsAmount.ToString();
        inventory = Singleton<InventoryController>.Instance;
        // After a won survival level, only the weapon stored under "WeaponCampaign" starts as
        // owned; in every other case NORMAL and WEAPON3 start as owned.
        if ((Application.loadedLevelName == "SurvivalLevelMode" || Application.loadedLevelName == "SurvivalBoss") && PlayerPrefs.GetInt("LevelWon", 0) == 1)
        {
            if (PlayerPrefs.GetString("WeaponCampaign") == Weapon.ToString())
            {
                gameObject.SetActive(false);
                EquipButton.SetActive(true);
            }
        }
        else
        {
            if (Weapon == InventoryController.WeaponsEnum.NORMAL || Weapon == InventoryController.WeaponsEnum.WEAPON3)
            {
                gameObject.SetActive(false);
                EquipButton.SetActive(true);
            }
        }


        // Subscribed in Start and removed only in OnDestroy, so these handlers keep running while
        // the object is inactive.
        GameEvents.OnRestart += Reset;
        GameEvents.OnGameOver += Reset;        
        InventoryEvents.OnWeaponEquip += Check;
    }

    void OnDestroy()
    {
        GameEvents.OnRestart -= Reset;
        GameEvents.OnGameOver -= Reset;        
        InventoryEvents.OnWeaponEquip -= Check;
    }
    void Reset()
    {        
        PlayerPrefs.SetInt("CoinsUsed", 0);
        // After a reset every weapon except WEAPON3 has to be bought again.
        if (Weapon != InventoryController.WeaponsEnum.WEAPON3)
        {
            gameObject.SetActive(true);
            EquipButton.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
            EquipButton.SetActive(true);
        }
    }
    void Check(string id)
    {
        // Equipping any other weapon makes this one purchasable again and clears the value stored
        // under this weapon's name.
        if (Weapon.ToString() != id)
        {
            gameObject.SetActive(true);
            EquipButton.SetActive(false);  
            PlayerPrefs.SetInt(Weapon.ToString(), 0); 
        }
    }
    void OnClick()
    {
        int used = PlayerPrefs.GetInt("CoinsUsed", 0);
        // Example: price 300 after a 200-coin purchase this run, with 150 coins left: 300 <= 150 +
        // 200, so 100 is charged and CoinsUsed becomes 300.
        if (CoinsAmount <= inventory.Coins + used)
        {
            Singleton<ShopEvents>.Instance.CoinBalanceChanged(-1 * (CoinsAmount - used));

            PlayerPrefs.SetInt("CoinsUsed", CoinsAmount);
            PlayerPrefs.SetString(PlayerPrefsKeys.CURRENT_WEAPON.ToString(), Weapon.ToString());

            InventoryEvents.EquipWeapon(Weapon.ToString());
            InventoryEvents.EquipAmmo(defaultAmoo.ToString());
            gameObject.SetActive(false);
            EquipButton.SetActive(true);

			// Buying WEAPON2, WEAPON4 or WEAPON5 while logged in grants a matching achievement;
			// other weapons grant none.
			if (FB.IsLoggedIn) {
				switch (Weapon)
				{
				case InventoryController.WeaponsEnum.WEAPON2:
					Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BoughtTommyGun.html");
					break;
				case InventoryController.WeaponsEnum.WEAPON4:
					Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BoughtBazooka.html");
					break;
				case InventoryController.WeaponsEnum.WEAPON5:
					Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BoughtShootgun.html");
					break;
				default:
					break;
				}
			}
        }
        else
        {
            Debug.Log("Not Enough Coins");
            Singleton<GameEvents>.Instance.CoinsNeeded();
        }
    }
}
