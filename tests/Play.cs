using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started afresh in the Menu, with the game server stand-in, played through the example's
/// commands.
/// </summary>
public class Play : IDisposable
{
    protected readonly GameServer Server;
    protected readonly Game Game;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Play() : this(null) { }

    protected Play(string scores)
    {
        string file = null;
        if (scores != null)
        {
            file = Path.GetTempFileName();
            File.WriteAllText(file, scores);
        }
        Server = new GameServer(file);
        Console.SetOut(log);
        Game = new Game(Server.Url, 7);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) Game.Run(line);
    }

    protected string Log { get { return log.ToString(); } }

    protected static T Get<T>(string name) { return Game.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<UILabel>(name).text; }
    protected static bool Shown(string name) { return Game.Find(name) != null; }
    protected static float Bar { get { return Get<UIProgressBar>("LifeBar").value; } }

    // The active objects that carry T.
    protected static List<T> All<T>() { return EngineHost.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null).ToList(); }

    // Opens the scene with that many coins saved, makes the shop clicks, then plays.
    protected void Start(string scene, int coins, params string[] shop)
    {
        PlayerPrefs.SetInt("Coins", coins);
        Run("scene " + scene);
        Run(shop);
        Run("click Next", "click Next");
    }

    protected void TapOn(Component target)
    {
        Vector3 p = target.transform.position;
        Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
    }

    // Waits until a terrorist walks in, then taps it.
    protected void TapATerrorist()
    {
        for (int i = 0; i < 20 && All<TerroristBehavior>().Count == 0; i++) Run("wait 0.5");
        TapOn(All<TerroristBehavior>()[0]);
    }

    protected void WaitForGameOver()
    {
        for (int i = 0; i < 120 && !Shown("GameOver"); i++) Run("wait 1");
        Assert.True(Shown("GameOver"));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Server.Dispose();
    }
}
