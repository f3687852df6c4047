using UnityEngine;
using Xunit;

public class CampaignTests : Play
{
    [Fact]
    public void WinningALevelUnlocksTheNextWithItsWeapon()
    {
        Run("scene Map 0", "scene SurvivalLevelMode 0");
        Assert.Equal("50", Text("Objective"));
        Assert.Equal("level1", Get<SpriteRenderer>("LevelFont").sprite.name);
        Run("click EquipFist", "click Next", "click Next");
        while (!Shown("Won")) TapATerrorist();
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentSurvivalLevel"));
        Assert.Equal("NORMAL", PlayerPrefs.GetString("WeaponCampaign"));
        Assert.Equal("BULLET", PlayerPrefs.GetString("AmmoCampaign"));

        Run("click Map");
        Assert.Equal("Map", Application.loadedLevelName);
        Run("scene SurvivalLevelMode");
        Assert.Equal("75", Text("Objective"));
        Assert.True(Shown("FistWhite"));
        Assert.False(Shown("Gun"));
        Assert.True(Shown("EquipFist"));
    }
}

public class BossTests : Play
{
    [Fact]
    public void StrikesDamageTheBossStepByStepAndBumpsSpawnCoins()
    {
        Run("scene SurvivalBoss", "wait 1.5");
        Assert.NotEmpty(All<Coin>());
        SpriteRenderer boss = Get<SpriteRenderer>("Boss");
        Assert.Equal("boss", boss.sprite.name);
        Run("click EquipFist", "click Next", "click Next");
        Assert.False(Shown("Shop"));
        string[] seen = new string[9];
        for (int i = 0; i < 9; i++)
        {
            TapOn(boss);
            seen[i] = boss.sprite.name;
        }
        Assert.Equal(new[] { "boss", "boss", "bossHurt", "bossHurt", "bossHurt", "bossBruised", "bossBruised", "bossBeaten", "boss" }, seen);

        Run("wait 3");
        PlayerPrefs.SetInt("Coins", 50);
        for (int i = 0; i < 3; i++) GameEvents.Instance.LostLife(1f);
        Run("wait 1.5", "click Continue");
        Assert.False(Shown("GameOver"));
        Assert.Equal("3", Text("LivesCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
    }
}
