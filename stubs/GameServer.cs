// Stands in for the game's server: an HTTP server on 127.0.0.1 on a free port that registers users,
// keeps their coins and answers the scores request from a table of names and scores read from a JSON
// file named at its start (empty without one).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer : IDisposable
{
    public class Entry { public string Name { get; set; } public long Score { get; set; } }

    readonly HttpListener listener = new HttpListener();
    readonly List<Entry> table;
    readonly Dictionary<string, int> coins = new Dictionary<string, int>();
    public string Url { get; private set; }

    public GameServer(string scoresFile)
    {
        table = scoresFile == null ? new List<Entry>() : JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(scoresFile));
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    // The coins kept for a registered user; null for one not registered.
    public int? Coins(string userId)
    {
        lock (coins) return coins.ContainsKey(userId) ? coins[userId] : (int?)null;
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            Dictionary<string, string> form = new StreamReader(context.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : ""));
            string answer = "ok";
            int status = 200;
            lock (coins)
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/register":
                        if (!coins.ContainsKey(form["userId"])) coins[form["userId"]] = 0;
                        break;
                    case "/coins":
                        if (coins.ContainsKey(form["userId"])) coins[form["userId"]] = int.Parse(form["coins"]);
                        else status = 404;
                        break;
                    case "/scores":
                        int count = int.Parse(context.Request.QueryString["count"] ?? "10");
                        answer = JsonSerializer.Serialize(table.OrderByDescending(e => e.Score).Take(count));
                        break;
                    default:
                        status = 404;
                        break;
                }
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Close(); }
}
