using System;
using System.IO;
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

    public void Dispose()
    {
        Console.SetOut(console);
        Server.Dispose();
    }
}
