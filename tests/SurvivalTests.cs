/*
 * Plays the Survival scene, mostly after Play.Start has bought what each test needs and stepped
 * through the shop. It checks spawning, shooting, scoring, coins, pause, continue, restart, and
 * the airstrike and tilt power-ups against labels, preferences and active objects. The checks
 * hinge on wait commands, so the order and length of waits matter. TapATerrorist and
 * WaitForGameOver poll until a terrorist or the game-over panel appears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurvivalTests : Play
{
    [Fact]
    public void WavesSpawnSpacedOutAndTheLevelLabelCountsUp()
    {
        Start("Survival", 0);
        // After 2.1 s, each person's x has only itself within 1 unit, so spawns never overlap.
        Run("wait 2.1");
        var people = All<Collider2D>().Where(c => c.tag == "Player" || c.tag == "Civilian").Select(c => c.transform.position.x).ToList();
        Assert.NotEmpty(people);
        Assert.All(people, x => Assert.Equal(1, people.Count(other => Mathf.Abs(other - x) <= 1f)));
        // After 8 s more, both the HUD level number and the level label read 2.
        Run("wait 8");
        Assert.Equal("2", Text("LevelNumber"));
        Assert.Equal("2", Text("Level"));
    }

    [Fact]
    public void TapsMoveTheWeaponAndFireBulletsThatHitTerrorists()
    {
        Start("Survival", 0);
        // A tap at (2, 0) moves the gun to x 2 and fires one bullet, which is gone within 1 s.
        Run("tap 2 0");
        Assert.Equal(2f, Game.Find("Gun").transform.position.x);
        Assert.Single(All<BulletMovement>());
        Run("wait 1");
        Assert.Empty(All<BulletMovement>());

        // A hit on a terrorist scores 10 and plays the Sparks effect.
        TapATerrorist();
        Run("wait 0.5");
        Assert.Equal("10", Text("CurrentScore"));
        Assert.Contains(All<ParticleSystem>(), p => p.name == "Sparks" && p.enableEmission && p.isPlaying);
    }

    [Fact]
    public void TerroristsShootAndExplodeAndKilledOnesScoreTimesTheMultiplier()
    {
        // 150 coins buy one Points power-up, so a kill scores 20 instead of 10. The kill yields at
        // least two coins, counted on the ground plus those saved.
        Start("Survival", 150, "click EquipFist", "click Next", "click BuyPoints", "click Back");
        TapATerrorist();
        Assert.Equal("20", Text("CurrentScore"));
        Assert.True(All<Coin>().Count + PlayerPrefs.GetInt("Coins") >= 2);
        Assert.True(Shown("TerroristDied(Clone)"));
        // The next walker moves down the screen. Once it passes y −1 the bar drops, and 3 s later
        // the lives read 2 and the walker is deactivated.
        TerroristBehavior walker = null;
        while ((walker = All<TerroristBehavior>().FirstOrDefault()) == null) Run("wait 0.1");
        float y = walker.transform.position.y;
        Run("wait 1");
        Assert.True(walker.transform.position.y < y);
        Assert.False(Shown("TerroristDied(Clone)"));
        while (walker.transform.position.y > -1f) Run("wait 0.1");
        Run("wait 0.1");
        Assert.True(Bar < 1f);
        Run("wait 3");
        Assert.Equal("2", Text("LivesCount"));
        Assert.False(walker.gameObject.activeSelf);
    }

    [Fact]
    public void ShootingACivilianCostsLife()
    {
        Run("scene Survival");
        // Setting the first level's civilian chance to 1 makes the first spawn a civilian. Hitting
        // it logs "hit civilian" and takes at least 0.5 off the bar, with 0.001 allowed for float
        // error.
        Get<SurvivalController>("SurvivalController").Levels[0].civilianProbability = 1f;
        Run("click Next", "click Next", "wait 2.1");
        float bar = Bar;
        TapOn(All<CivilianBehavior>()[0]);
        Run("wait 0.5");
        Assert.Contains("hit civilian", Log);
        Assert.True(Bar <= bar - 0.5f + 0.001f);
    }

    [Fact]
    public void LivesRunOutIntoGameOver()
    {
        // Without kills the run ends on its own, with 0 lives and an empty bar. After 1.5 s the
        // fade is full and no terrorist is active.
        Start("Survival", 0);
        WaitForGameOver();
        Assert.Equal("0", Text("LivesCount"));
        Assert.Equal(0f, Bar);
        Run("wait 1.5");
        Assert.Equal(1f, Get<UIWidget>("Fade").alpha);
        Assert.Empty(All<TerroristBehavior>());
    }

    [Fact]
    public void ScoreHighScoreAndTopTen()
    {
        // A first score of 10 becomes the high score, shows the badge and is the only entry in the
        // top-ten list.
        Start("Survival", 0, "click EquipFist");
        TapATerrorist();
        Assert.Equal("10", Text("CurrentScore"));
        WaitForGameOver();
        Assert.Equal("10", Text("HighScore"));
        Assert.True(Shown("NewHighScore"));
        Assert.Equal("10,", PlayerPrefs.GetString("Top10Scores"));
        Assert.Equal(10, PlayerPrefs.GetInt("SurvivalHighScore"));
    }

    [Fact]
    public void CoinsFromKillsArePickedUpByTapOrByThemselves()
    {
        Start("Survival", 0, "click EquipFist");
        // The coins spring from the kill; those the tap's ray meets are taken as it ends.
        TapATerrorist();
        // The coins still on the ground plus those saved are the total reached once the rest are
        // picked up automatically within 3.1 s.
        int coins = All<Coin>().Count + PlayerPrefs.GetInt("Coins");
        Assert.True(coins >= 2);
        Run("wait 3.1");
        Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
        Assert.Empty(All<Coin>());

        // They gather at (0, -6) after a second; a tap there takes the pile.
        TapATerrorist();
        coins = All<Coin>().Count + PlayerPrefs.GetInt("Coins");
        Run("wait 1.6", "tap 0 -6");
        Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
        Assert.Empty(All<Coin>());
    }

    [Fact]
    public void PauseStopsTheGameAndResumeGoesOn()
    {
        // Pause holds the first terrorist's y and the terrorist count for 3 s. After Resume it
        // moves down again within 0.5 s.
        Start("Survival", 0);
        Run("wait 2.1", "click Pause");
        Assert.True(Shown("Paused"));
        var terrorists = All<TerroristBehavior>();
        float y = terrorists[0].transform.position.y;
        Run("wait 3");
        Assert.Equal(y, terrorists[0].transform.position.y);
        Assert.Equal(terrorists.Count, All<TerroristBehavior>().Count);
        Run("click Resume", "wait 0.5");
        Assert.False(Shown("Paused"));
        Assert.True(terrorists[0].transform.position.y < y);
    }

    [Fact]
    public void ContinueAfterGameOverForCoins()
    {
        // A Continue costs 50, so 60 leaves 10. The click made before the 1.5 s delay is refused.
        Start("Survival", 60);
        WaitForGameOver();
        Run("click Continue");
        Assert.Contains("does not take clicks", Log);
        Run("wait 1.5", "click Continue");
        Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
        Assert.False(Shown("GameOver"));
        Assert.Equal("3", Text("LivesCount"));
        Run("wait 2.5");
        Assert.NotEmpty(All<TerroristBehavior>());

        // On the second game over only 10 coins remain, so Continue shows OutOfCoins.
        WaitForGameOver();
        Run("wait 1.5", "click Continue");
        Assert.True(Shown("OutOfCoins"));
    }

    [Fact]
    public void RestartAndBackToTheMenu()
    {
        // Restart resets the score to 0 and lives to 3 and reopens the shop. Pause then Menu loads
        // the Menu scene.
        Start("Survival", 0, "click EquipFist");
        TapATerrorist();
        WaitForGameOver();
        Run("wait 1.5", "click Restart");
        Assert.Equal(new[] { "0", "3" }, new[] { Text("CurrentScore"), Text("LivesCount") });
        Assert.True(Shown("Shop"));
        Assert.False(Shown("GameOver"));
        Run("click Next", "click Next", "wait 2.1");
        Assert.NotEmpty(All<TerroristBehavior>());
        Run("click Pause", "click Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void AirstrikeClearsTheTerroristsOnceASecond()
    {
        // 100 coins buy one airstrike. Its click after 2.1 s clears every active terrorist within
        // 1 s, at 10 points each.
        Start("Survival", 100, "click Next", "click BuyAirstrike", "click Back");
        Run("wait 2.1", "click Airstrike");
        int killed = All<TerroristBehavior>().Count;
        Assert.True(killed > 0);
        Run("wait 1");
        Assert.Empty(All<TerroristBehavior>());
        Assert.Equal((10 * killed).ToString(), Text("CurrentScore"));
        // The wave at 4 s goes in the sweep at 4.1 s; after the third sweep they stay.
        Run("wait 1");
        Assert.Empty(All<TerroristBehavior>());
        Assert.NotEqual((10 * killed).ToString(), Text("CurrentScore"));
        Run("wait 2");
        Assert.NotEmpty(All<TerroristBehavior>());

        // The one held is spent.
        Run("click Airstrike");
        Assert.Contains("Airstrike does not take clicks now", Log);
    }

    [Theory]
    [InlineData("Survival")]
    [InlineData("SurvivalLevelMode")]
    public void TiltSwapsInTheMachineGunForItsTime(string scene)
    {
        // 250 coins buy two tilts. One click leaves 1 and swaps in the machine gun, which fires
        // MachinegunBullet.
        Start(scene, 250, "click Next", "click BuyTilt", "click BuyTilt", "click Back");
        Run("click Tilt");
        Assert.Equal("1", Text("TiltCount"));
        Assert.True(Shown("MachineGun"));
        Assert.False(Shown("Gun"));
        Run("tap 0 0");
        Assert.Contains(All<BulletMovement>(), b => b.name == "MachinegunBullet");
        // A pause keeps the rest of its time.
        Run("wait 2", "click Pause", "wait 5", "click Resume", "wait 2.5");
        Assert.True(Shown("MachineGun"));
        // The machine gun still shows after 4.5 s of unpaused time (2 s before the pause, 2.5 s
        // after) and is gone by 5.5 s.
        Run("wait 1");
        Assert.True(Shown("Gun"));
        Assert.False(Shown("MachineGun"));

        // The last one, cut short by game over: the gun is back after a continue.
        Run("click Tilt");
        // Using the last tilt disables its collider. Three full-life losses then end the game
        // while the machine gun is still active.
        Assert.False(Get<Collider>("Tilt").enabled);
        for (int i = 0; i < 3; i++) GameEvents.Instance.LostLife(1f);
        Run("wait 1.5", "click Continue");
        Assert.True(Shown("Gun"));
        Assert.False(Shown("MachineGun"));
    }
}
