// The start: the host that does the engine's part. Starts the game server stand-in, opens the Menu
// and reads one command a line from standard input until it ends.
using System;

int seed = 1;
string scores = null;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
    if (args[i] == "--scores") scores = args[i + 1];
}
using (GameServer server = new GameServer(scores))
{
    Game game = new Game(server.Url, seed);
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        try { game.Run(line); }
        catch (FormatException) { Console.WriteLine("not a number in: " + line); }
        catch (IndexOutOfRangeException) { Console.WriteLine("missing a word in: " + line); }
    }
}
