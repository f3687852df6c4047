/*
 * Plays the level (campaign) and boss scenes through Play's text commands, then checks the saved
 * preferences, labels and sprites. The campaign test wins a level with the fist. It then follows
 * the saved level and weapon into the Map, the next level and the boss scene. The boss tests tap
 * the boss and its body parts and watch sprite changes, game events and the coin balance. Each
 * step relies on the state the earlier commands left, so command order matters.
 */
using UnityEngine;
using Xunit;

public class CampaignTests : Play
{
    [Fact]
    public void WinningALevelUnlocksTheNextWithItsWeapon()
    {
        Run("scene Map 1", "scene SurvivalLevelMode");
        // Before the win the level shows an objective of 75 and the level2 font sprite; after the
        // win the next level's objective reads 100.
        Assert.Equal("75", Text("Objective"));
        Assert.Equal("level2", Get<SpriteRenderer>("LevelFont").sprite.name);
        // Equipping the fist and pressing Next twice leaves the shop. Eight kills at the 10 points
        // each that the survival tests show give 80, above the 75 objective. The 0.1 s wait lets
        // the Won panel appear.
        Run("click EquipFist", "click Next", "click Next");
        for (int i = 0; i < 8; i++) TapATerrorist();
        Run("wait 0.1");
        Assert.True(Shown("Won"));
        // The win saves level 2 as current, plus the weapon and ammo names that later campaign
        // scenes read back.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentSurvivalLevel"));
        Assert.Equal("NORMAL", PlayerPrefs.GetString("WeaponCampaign"));
        Assert.Equal("BULLET", PlayerPrefs.GetString("AmmoCampaign"));

        // Reopening the level after the Map shows the fist equipped from the saved weapon instead
        // of the default gun.
        Run("click Map");
        Assert.Equal("Map", Application.loadedLevelName);
        Run("scene SurvivalLevelMode");
        Assert.Equal("100", Text("Objective"));
        Assert.True(Shown("FistWhite"));
        Assert.False(Shown("Gun"));
        Assert.True(Shown("EquipFist"));

        // The boss scene starts with it too.
        Run("scene SurvivalBoss");
        // LOADED is the state label the shop gives the equipped weapon.
        Assert.True(Shown("FistWhite"));
        Assert.Equal("LOADED", Text("FistState"));
    }
}

public class BossTests : Play
{
    [Fact]
    public void StrikesDamageTheBossStepByStepAndBumpsSpawnCoins()
    {
        // The boss scene equips its own weapon, whatever another scene saved.
        Run("scene Survival", "click EquipFist", "scene SurvivalBoss", "wait 1.5");
        // The fist chosen in Survival has no effect: after the 1.5 s wait the gun is LOADED and
        // the fist is back to SELECT.
        Assert.True(Shown("Gun"));
        Assert.Equal(new[] { "LOADED", "SELECT" }, new[] { Text("GunState"), Text("FistState") });
        Assert.NotEmpty(All<Coin>());
        SpriteRenderer boss = Get<SpriteRenderer>("Boss");
        Assert.Equal("boss", boss.sprite.name);
        // 500 coins buy the bazooka, so Next opens the Ammo step. Back returns to the weapons, the
        // fist replaces the bazooka, and two Next clicks close the shop.
        PlayerPrefs.SetInt("Coins", 500);
        Run("click BuyBazooka", "click Next");
        Assert.True(Shown("Ammo"));
        Run("click Back", "click BuyFist", "click Next", "click Next");
        Assert.False(Shown("Shop"));
        // Each tap's sprite is recorded: two taps stay boss, three bossHurt, two bossBruised, one
        // bossBeaten, and the ninth returns to boss.
        string[] seen = new string[9];
        for (int i = 0; i < 9; i++)
        {
            TapOn(boss);
            seen[i] = boss.sprite.name;
        }
        Assert.Equal(new[] { "boss", "boss", "bossHurt", "bossHurt", "bossHurt", "bossBruised", "bossBruised", "bossBeaten", "boss" }, seen);

        // Hits after the last threshold strike as well: the fist goes to each tap.
        Get<BodyPart>("Boss").MinLifePercentage = new[] { 9 };
        for (int i = 0; i < 3; i++) TapOn(boss);
        Vector3 aside = boss.transform.position + new Vector3(0.5f, 0f, 0f);
        // Formatting with the invariant culture keeps a dot as the decimal separator whatever the
        // machine's culture is.
        Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", aside.x, aside.y));
        Assert.Equal(aside.x, Game.Find("FistWhite").transform.position.x);
        Assert.Equal("bossHurt", boss.sprite.name);

        // Three full-life losses end the game. The 50 coins saved pay for exactly one Continue,
        // which restores three lives and leaves 0.
        Run("wait 3");
        PlayerPrefs.SetInt("Coins", 50);
        for (int i = 0; i < 3; i++) GameEvents.Instance.LostLife(1f);
        Run("wait 1.5", "click Continue");
        Assert.False(Shown("GameOver"));
        Assert.Equal("3", Text("LivesCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void BulletsOnTheHeadAndArmsReportTheirHits()
    {
        // Handlers are attached after the shop closes. The sorted set makes the arrival order
        // irrelevant, and the handlers are cleared afterwards so later tests don't run them.
        Run("scene SurvivalBoss", "wait 1.5", "click Next", "click Next");
        var hits = new System.Collections.Generic.SortedSet<string>();
        GameEvents.OnHitHead += (position, damage) => hits.Add("head " + damage);
        GameEvents.OnHitLeftArm += () => hits.Add("left");
        GameEvents.OnHitRightArm += () => hits.Add("right");
        TapOn(Get<Head>("Head"));
        TapOn(Get<LeftArm>("LeftArm"));
        TapOn(Get<RightArm>("RightArm"));
        Run("wait 1");
        GameEvents.OnHitHead = null;
        GameEvents.OnHitLeftArm = GameEvents.OnHitRightArm = null;
        Assert.Equal(new[] { "head 1", "left", "right" }, hits);
    }
}
