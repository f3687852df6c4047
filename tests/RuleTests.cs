/*
 * Checks game rules by raising GameEvents directly and reading labels, preferences and component
 * fields. The rules covered are life loss, the top-ten list and high score, coin multipliers and
 * the interrogation, and wave timing with pauses. Also covered are the Ammo step, the object pool,
 * singletons and power-up drops. ScoreServerTests hands Play a three-score list and calls
 * BeatTerrorismAPI against it.
 */
using System.Linq;
using Bigfoot;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void LifeBarCarriesOverAndAHitCostsOneLifeAtMost()
    {
        // The bar carries over between lives. Starting at 1, a 0.8 loss leaves 0.2; a further 0.5
        // loss drops below zero, costs a life (3 to 2) and leaves 1 − 0.3 = 0.7.
        Start("Survival", 0);
        GameEvents.Instance.LostLife(0.8f);
        GameEvents.Instance.LostLife(0.5f);
        Assert.Equal("2", Text("LivesCount"));
        Assert.Equal(0.7f, Bar, 3);
        // Even a 5-unit hit costs only one life, leaving 1, and the label switches to the singular
        // "Life".
        GameEvents.Instance.LostLife(5f);
        Assert.Equal("1", Text("LivesCount"));
        Assert.Equal("Life", Text("LifeText"));
        // While paused, a further loss changes nothing.
        Run("click Pause");
        GameEvents.Instance.LostLife(5f);
        Assert.Equal("1", Text("LivesCount"));
    }

    [Fact]
    public void TopTenKeepsTheBestTenAndTheHighScoreOnlyRises()
    {
        // The saved list is full with 10 last. A score of 15 displaces the 10 and keeps the
        // trailing comma, while the high score of 100 stands and no new-high-score badge shows.
        PlayerPrefs.SetString("Top10Scores", "100,90,80,70,60,50,40,30,20,10,");
        PlayerPrefs.SetInt("SurvivalHighScore", 100);
        Start("Survival", 0);
        GameEvents.Instance.ScoredPoint(15);
        GameEvents.Instance.GameOver();
        Assert.Equal("100,90,80,70,60,50,40,30,20,15,", PlayerPrefs.GetString("Top10Scores"));
        Assert.Equal("100", Text("HighScore"));
        Assert.False(Shown("NewHighScore"));
        // Restart leaves the list as saved. A score of 120 then becomes the high score and heads
        // the list.
        Run("wait 1.5", "click Restart");
        Assert.Equal("100,90,80,70,60,50,40,30,20,15,", PlayerPrefs.GetString("Top10Scores"));
        GameEvents.Instance.ScoredPoint(120);
        GameEvents.Instance.GameOver();
        Assert.Equal("120", Text("HighScore"));
        Assert.StartsWith("120,100,", PlayerPrefs.GetString("Top10Scores"));
    }

    [Fact]
    public void CoinCountMultipliersAndTheInterrogation()
    {
        // With no multiplier, a spawn at 0 makes exactly one coin.
        Start("Survival", 0);
        CoinSpawner spawner = Get<CoinSpawner>("Systems");
        spawner.SpawnCoins(Vector3.zero, 0f);
        Assert.Single(All<Coin>());
        // Each Coins power-up doubles the range: 10–15 becomes 20–30, then 40–60. Points leaves it
        // alone, and GameOver puts 10–15 back.
        GameEvents.Instance.PowerUpBought("Coins", 2);
        GameEvents.Instance.PowerUpBought("Coins", 2);
        GameEvents.Instance.PowerUpBought("Points", 2);
        Assert.Equal(new[] { 40, 60 }, new[] { spawner.minCoins, spawner.maxCoins });
        // A spawn at 0.5 adds between 21 and 31 coins beyond the first.
        spawner.SpawnCoins(Vector3.zero, 0.5f);
        Assert.InRange(All<Coin>().Count - 1, 21, 31);
        GameEvents.Instance.GameOver();
        Assert.Equal(new[] { 10, 15 }, new[] { spawner.minCoins, spawner.maxCoins });

        // After InterrogationEnded a spawn adds no coin; after InterrogationStarted it adds one
        // again.
        int coins = All<Coin>().Count;
        GameEvents.InterrogationEnded();
        spawner.SpawnCoins(Vector3.zero, 0f);
        Assert.Equal(coins, All<Coin>().Count);
        GameEvents.InterrogationStarted();
        spawner.SpawnCoins(Vector3.zero, 0f);
        Assert.Equal(coins + 1, All<Coin>().Count);
    }

    [Fact]
    public void WavesInWholeStepsTheRemainderAfterAPauseAndTheLastLevelRepeats()
    {
        Run("scene Survival");
        SurvivalController controller = Get<SurvivalController>("SurvivalController");
        GameObject[] civilians = { EngineHost.Prefab("Civilian") };
        // Two short levels of one civilian each, lasting 5 s and 6 s with a 2 s wave interval.
        controller.Levels = new[]
        {
            new SurvivalController.SurvivalLevel { Duration = 5f, TimeBetweenTerrorist = 2f, AmountOfTerrorists = 1, civilianProbability = 2f, enemies = civilians },
            new SurvivalController.SurvivalLevel { Duration = 6f, TimeBetweenTerrorist = 2f, AmountOfTerrorists = 1, civilianProbability = 2f, enemies = civilians }
        };
        // The 5 s level runs in whole 2 s waves and ends at 6 s: at 5.9 s the label still reads 1,
        // and at 6.1 s it reads 2.
        Run("click Next", "click Next", "wait 5.9");
        Assert.Equal("1", Text("LevelNumber"));
        Run("wait 0.2");
        Assert.Equal("2", Text("LevelNumber"));

        // Paused one wave into the 6 s level: 4 s are left after Resume.
        Run("wait 3", "click Pause", "wait 5", "click Resume", "wait 3.9");
        Assert.Equal("2", Text("LevelNumber"));
        Run("wait 0.2");
        Assert.Equal("3", Text("LevelNumber"));
        // With only two levels defined, the 6 s level repeats as levels 3 and 4.
        Run("wait 5.8");
        Assert.Equal("3", Text("LevelNumber"));
        Run("wait 0.2");
        Assert.Equal("4", Text("LevelNumber"));

        // The same in the endless phase.
        Run("wait 3", "click Pause", "wait 5", "click Resume", "wait 3.9");
        Assert.Equal("4", Text("LevelNumber"));
        Run("wait 0.2");
        Assert.Equal("5", Text("LevelNumber"));

        // After a continue, a pause shortens the level playing, not the copies a game over puts
        // back (the HUD's Pause stays hidden after a continue, so its message is sent).
        PlayerPrefs.SetInt("Coins", 50);
        GameEvents.Instance.GameOver();
        // The 50 coins saved cover exactly one Continue.
        Run("wait 1.5", "click Continue", "wait 3", "send SurvivalController Pause", "send SurvivalController Resume");
        GameEvents.Instance.GameOver();
        Assert.Equal(6f, controller.Levels[1].Duration);
    }

    [Fact]
    public void AmmoStepOnlyForTheBazookaInBothKindsOfScene()
    {
        // 500 coins buy the bazooka, so Next opens Ammo. From there, Next then Back lands on Ammo
        // again, and a second Back reaches Weapons, whose Back label reads Menu.
        PlayerPrefs.SetInt("Coins", 500);
        Run("scene Survival", "click BuyBazooka", "click Next");
        Assert.True(Shown("Ammo"));
        Run("click Next", "click Back");
        Assert.True(Shown("Ammo"));
        Run("click Back");
        Assert.True(Shown("Weapons"));
        Assert.Equal("Menu", Text("BackLabel"));

        // The campaign goes by the weapon its last won level kept.
        PlayerPrefs.SetInt("LevelWon", 1);
        PlayerPrefs.SetString("WeaponCampaign", "WEAPON4");
        // With LevelWon 1 the saved WEAPON4 brings the Ammo step. With LevelWon 0 the weapons'
        // Next goes straight to PowerUps.
        Run("scene SurvivalLevelMode 0", "click Next");
        Assert.True(Shown("Ammo"));
        PlayerPrefs.SetInt("LevelWon", 0);
        Run("scene SurvivalLevelMode 0", "click Next");
        Assert.True(Shown("PowerUps"));
    }

    [Fact]
    public void PoolHandsOutCopiesByNameAndReusesThem()
    {
        Run("scene Survival");
        // A coin taken from the pool is named coin and active. Pooling it twice deactivates it but
        // still yields it only once.
        ObjectPool pool = ObjectPool.Instance;
        GameObject coin = pool.GetObjectForType("coin", true, string.Empty);
        Assert.Equal("coin", coin.name);
        Assert.True(coin.activeSelf);
        pool.PoolObject(coin);
        pool.PoolObject(coin);
        Assert.False(coin.activeSelf);
        // Twenty requests give twenty distinct coins, with the returned one last. A twenty-first
        // request with true gives null; with false it gives a new coin outside those twenty. An
        // unknown type gives null.
        var handed = Enumerable.Range(0, 20).Select(i => pool.GetObjectForType("coin", true, string.Empty)).ToList();
        Assert.Same(coin, handed[19]);
        Assert.Equal(20, handed.Distinct().Count());
        Assert.Null(pool.GetObjectForType("coin", true, string.Empty));
        GameObject extra = pool.GetObjectForType("coin", false, string.Empty);
        Assert.Equal("coin", extra.name);
        Assert.DoesNotContain(extra, handed);
        Assert.Null(pool.GetObjectForType("nothing", false, string.Empty));
    }

    [Fact]
    public void SingletonsAreFoundAgainAfterASceneChange()
    {
        // After loading Map, the Menu's Systems instance compares equal to null as a destroyed
        // Unity object, and Instance returns a different, active one.
        GameEvents menu = GameEvents.Instance;
        Assert.Equal("Systems", menu.name);
        Run("scene Map");
        Assert.True(menu == null);
        Assert.NotSame(menu, GameEvents.Instance);
        Assert.True(GameEvents.Instance.gameObject.activeInHierarchy);
        Assert.Equal("PowerUps", Singleton<PowerUps>.Instance.name);
    }

    [Fact]
    public void KilledTerroristsDropPowerUpsByTheirChances()
    {
        // 100 coins buy one airstrike. Every terrorist object, active or not, gets chance 1 for
        // each drop, so the first kill drops all three.
        Start("Survival", 100, "click Next", "click BuyAirstrike", "click Back", "click EquipFist");
        foreach (TerroristBehavior t in EngineHost.Objects.Select(go => go.GetComponent<TerroristBehavior>()).Where(t => t != null))
            t.lifeProbability = t.tiltProbability = t.airstrikeProbability = 1f;
        TapATerrorist();
        Assert.Equal("4", Text("LivesCount"));
        Assert.Equal("1", Text("TiltCount"));
        Assert.True(Shown("Life(Clone)"));
        Run("wait 3.1");
        Assert.False(Shown("Life(Clone)"));

        // The airstrike picked up adds to the one bought; a restart leaves none.
        Collider airstrike = Get<Collider>("Airstrike");
        // The collider stays enabled after use, because one of the two held remains.
        Run("click Airstrike");
        Assert.True(airstrike.enabled);
        Run("click Pause", "click Restart");
        Assert.False(airstrike.enabled);
    }
}

public class ScoreServerTests : Play
{
    /// <summary>
    /// Three scores out of order; asking for two must return 90 and 70.
    /// </summary>
    public ScoreServerTests() : base("[{\"Name\":\"Ann\",\"Score\":50},{\"Name\":\"Bob\",\"Score\":90},{\"Name\":\"Cy\",\"Score\":70}]") { }

    [Fact]
    public void ScoresComeBestFirstAndAtMostTheCountAsked()
    {
        string scores = null;
        // The callback arrives on a later frame, so a 0.1 s wait runs before the check.
        Singleton<BeatTerrorismAPI>.Instance.GetScores(2, s => scores = s);
        Run("wait 0.1");
        Assert.Equal("[{\"Name\":\"Bob\",\"Score\":90},{\"Name\":\"Cy\",\"Score\":70}]", scores);

        bool registered = false;
        // RegisterUser raises OnRegisteredToServer, and the server then holds user 42 with 0
        // coins. The handler is cleared so later tests don't run it.
        TerroristEvents.OnRegisteredToServer += () => registered = true;
        Singleton<BeatTerrorismAPI>.Instance.RegisterUser("42");
        Run("wait 0.1");
        Assert.True(registered);
        Assert.Equal(0, Server.Coins("42"));
        TerroristEvents.OnRegisteredToServer = null;
    }
}
