/*
 * Drives the Menu scene, where every Play starts, through its switches, sign-in panels,
 * leaderboards, restore button and background choice. It checks saved preferences, widget state
 * and console log lines. Some tests leave for a Survival run and come back to see what that run
 * posted. GlobalLeaderboardTests hands Play a JSON score list whose entries the Global rows then
 * show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MusicAndSoundSwitchesDimSaveAndRestore()
    {
        // After the 1 s wait, switching music off dims its button to alpha 0.5 and saves 0. A
        // second click restores 1 and full alpha.
        Run("click Music", "wait 1");
        Assert.Equal(0.5f, Get<UIWidget>("Music").alpha, 2);
        Assert.Equal(0, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1));
        Assert.Contains("Sound click", Log);
        Run("click Music");
        Assert.Equal(1f, Get<UIWidget>("Music").alpha, 2);
        Assert.Equal(1, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1));

        // The sound switch keeps its dimmed state across a Menu reload. Only the two music clicks
        // made with sound on log "Sound click"; clicks after sound went off add no line.
        Run("click Sound", "wait 1", "scene Menu", "wait 1", "click Music");
        Assert.Equal(0.5f, Get<UIWidget>("Sound").alpha, 2);
        Assert.Equal(2, Log.Split("Sound click").Length - 1);
    }

    [Fact]
    public void FacebookPanelUntilDeclinedAndSignInRegisters()
    {
        // The Facebook panel shows on a fresh start. No saves SaidNoToFacebook, which keeps the
        // panel hidden on the next Menu load.
        Assert.True(Shown("FacebookLogin"));
        Run("click No", "scene Menu");
        Assert.False(Shown("FacebookLogin"));
        Assert.Equal(1, PlayerPrefs.GetInt("SaidNoToFacebook"));

        // Signing in hides the Facebook button and registers the user id, for which the server
        // then holds a coin count.
        Run("login Ann");
        Assert.False(Shown("Facebook"));
        Assert.NotNull(Server.Coins(FB.UserId));

        // A run with 0 coins ends in game over with the login message. A login straight away is
        // refused; after the 1.5 s wait it goes through and hides the message.
        Start("Survival", 0);
        WaitForGameOver();
        Assert.True(Shown("LoginMessage"));
        Run("login Bob");
        Assert.Contains("Login does not take clicks now", Log);
        Run("wait 1.5", "login Bob");
        Assert.False(Shown("LoginMessage"));
    }

    [Fact]
    public void GameCenterSignsInThenShowsTheReportedScore()
    {
        // The first click only signs in. After a one-kill run, the next click shows the
        // leaderboard with that run's 10 points.
        Run("click GameCenter");
        Assert.Contains("Authentication successful", Log);
        Assert.DoesNotContain("Leaderboard:", Log);

        Start("Survival", 0, "click EquipFist");
        TapATerrorist();
        WaitForGameOver();
        Run("scene Menu", "click GameCenter");
        Assert.Contains("Leaderboard: SURVIVAL_LEADERBOARD_ID 10", Log);
    }

    [Fact]
    public void FriendsLeaderboardShowsThePostedFacebookScores()
    {
        // Ann signs in from the Menu's panel, Bob from the game-over panel before his run.
        Run("login Ann");
        // Ann scores 10 with one kill. Bob, signed in from the game-over panel, restarts and
        // scores 20 with two kills, so he ranks first.
        Start("Survival", 0, "click EquipFist");
        TapATerrorist();
        WaitForGameOver();
        Run("wait 1.5", "login Bob", "click Restart", "click EquipFist", "click Next", "click Next");
        TapATerrorist();
        TapATerrorist();
        WaitForGameOver();
        Run("scene Menu");
        // Each row reads as name, score and rank label, in child order.
        var rows = Game.Find("FriendsRows").GetComponentsInChildren<LeaderboardElement>().Select(r => r.Name + " " + r.Score + " " + r.rank.text);
        Assert.Equal(new[] { "Bob 20 1", "Ann 10 2" }, rows);
    }

    [Fact]
    public void RestoreCreditsOnlyOwnedCoinPacks()
    {
        // Restore with nothing owned leaves 0 coins. Once the 5000-coin pack is owned, Restore
        // credits it locally and on the server and logs the purchase.
        Run("login Ann", "click Restore");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Billing.Own(ItemStoreKeys.coin_pack_2.ToString(), 5000);
        Run("click Restore");
        Assert.Equal(5000, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(5000, Server.Coins(FB.UserId));
        Assert.Contains("Bought5000Coins", Log);
    }

    [Fact]
    public void BackgroundChoiceShowsItsSprite()
    {
        // The second background choice shows the desert sprite.
        Run("click Background2");
        Assert.Equal("desert", Get<SpriteRenderer>("Background").sprite.name);
    }

    [Fact]
    public void AnchoredWidgetKeepsItsTargetSize()
    {
        // The anchored frame keeps its 640 by 480 size.
        UIWidget frame = Get<UIWidget>("Frame");
        Assert.Equal(new[] { 640, 480 }, new[] { frame.width, frame.height });
    }
}

public class GlobalLeaderboardTests : Play
{
    /// <summary>
    /// Scores given out of order, with a blank name on the 70.
    /// </summary>
    public GlobalLeaderboardTests() : base("[{\"Name\":\"Ann\",\"Score\":50},{\"Name\":\"\",\"Score\":70},{\"Name\":\"Bob\",\"Score\":90},{\"Name\":\"Cy\",\"Score\":10}]") { }

    [Fact]
    public void RowsRankedFromTheServerSkippingBlankNames()
    {
        // Sorted best first, the blank-named 70 is dropped, so Bob, Ann and Cy rank 1 to 3 with no
        // gap.
        var rows = Game.Find("GlobalRows").GetComponentsInChildren<LeaderboardElement>().Select(r => r.Name + " " + r.Score + " " + r.rank.text);
        Assert.Equal(new[] { "Bob 90 1", "Ann 50 2", "Cy 10 3" }, rows);
    }
}
