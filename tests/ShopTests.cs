/*
 * Exercises the shop's weapon, ammo and power-up steps and its Next and Back navigation. It checks
 * the coin balance, which weapon object shows, state labels and the power-up table. Each test sets
 * the saved Coins before the scene opens, so balances follow from those starting amounts.
 */
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    [Fact]
    public void WeaponsBoughtWithCoinsAndEquipped()
    {
        // 300 coins buy the tommy gun for 200, leaving 100. It replaces the gun and reads LOADED.
        PlayerPrefs.SetInt("Coins", 300);
        Run("scene Survival", "click BuyTommyGun");
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.True(Shown("TommyGun"));
        Assert.False(Shown("Gun"));
        Assert.False(Shown("MachineGun"));
        Assert.Equal("LOADED", Text("TommyGunState"));

        // The shotgun costs 300: the 200 paid for the tommy gun it replaces come back.
        Run("click BuyShotgun");
        // 100 + 200 refunded − 300 = 0, and the tommy gun's buy button shows again.
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.True(Shown("BuyTommyGun"));
        // With 0 coins the bazooka shows OutOfCoins and the shotgun stays equipped.
        Run("click BuyBazooka");
        Assert.True(Shown("OutOfCoins"));
        Assert.True(Shown("Shotgun"));

        // Another weapon's equip shows the free gun's buy button again, which also refunds.
        Run("click BuyGun");
        Assert.True(Shown("Gun"));
        Assert.False(Shown("Shotgun"));
        // The free gun costs nothing and refunds the shotgun's 300.
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));

        // The tommy gun fires one bullet a tap.
        Run("click BuyTommyGun", "click Next", "click Next", "tap 1 1");
        Assert.Single(All<BulletMovement>());
    }

    [Fact]
    public void AmmoBoughtAndEquipped()
    {
        // 550 coins cover the bazooka and the knife exactly, leaving 0. The knife is LOADED, the
        // burger stays SELECT, and a tap fires one KNIFE bullet.
        PlayerPrefs.SetInt("Coins", 550);
        Run("scene Survival", "click BuyBazooka", "click Next", "click BuyKNIFE");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("LOADED", Text("KNIFEState"));
        Assert.Equal("SELECT", Text("BURGUERState"));
        Run("click Next", "click Next", "tap 1 1", "wait 0.1");
        Assert.Single(All<BulletMovement>(), b => b.name == "KNIFE");
    }

    [Fact]
    public void PowerUpsBought()
    {
        // Seven buys, Points twice, cost 600 of the 1000, leaving 400. Lives rise to 4, tilt to 1,
        // and minCoins doubles from 10 to 20.
        Start("Survival", 1000, "click Next", "click BuyLives", "click BuyPoints", "click BuyCoins", "click BuyTilt", "click BuyAirstrike", "click BuyPoints");
        Assert.Equal(400, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("4", Text("LivesCount"));
        Assert.Equal("1", Text("TiltCount"));
        Assert.True(Get<Collider>("Tilt").enabled);
        Assert.Equal(20, Get<CoinSpawner>("Systems").minCoins);
        PowerUps powerUps = Get<PowerUps>("Systems");
        Assert.Equal(new object[] { 2, 1 }, new[] { powerUps.ht["Points"], powerUps.ht["Airstrike"] });

        // They last one run.
        Collider airstrike = Get<Collider>("Airstrike");
        Assert.True(airstrike.enabled);
        // GameOver disables the airstrike and takes one off each count: Points goes from 2 to 1
        // and Airstrike from 1 to 0.
        GameEvents.Instance.GameOver();
        Assert.False(airstrike.enabled);
        Assert.Equal(new object[] { 1, 0 }, new[] { powerUps.ht["Points"], powerUps.ht["Airstrike"] });
        Run("wait 1.5", "click Restart", "click Next");
        Assert.Equal("150", Text("PointsPrice"));
    }

    [Fact]
    public void ShopStepsNextBackPlayAndLeave()
    {
        // On PowerUps the buttons read Play and Back; on Weapons they read Next and Menu. Two Next
        // clicks from Weapons close the shop and show the HUD.
        Run("scene Survival", "click Next");
        Assert.True(Shown("PowerUps"));
        Assert.Equal(new[] { "Play", "Back" }, new[] { Text("NextLabel"), Text("BackLabel") });
        Run("click Back");
        Assert.True(Shown("Weapons"));
        Assert.Equal(new[] { "Next", "Menu" }, new[] { Text("NextLabel"), Text("BackLabel") });
        Run("click Next", "click Next");
        Assert.False(Shown("Shop"));
        Assert.True(Shown("HUD"));

        // Back on the first shop step leaves the scene: to Map from the level mode, and to Menu
        // from Survival.
        Run("scene SurvivalLevelMode 0", "click Back");
        Assert.Equal("Map", Application.loadedLevelName);
        Run("scene Survival", "click Back");
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
