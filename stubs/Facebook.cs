// Stands in for the Facebook SDK (the sign-in service and its Graph API): the sign-in dialog answers
// as the player the host names, and the graph is kept in memory. MiniJSON hands on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }
    public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
    static readonly Dictionary<string, string> users = new Dictionary<string, string>();
    static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    static readonly List<string> achievements = new List<string>();

    // For the host: the name the sign-in dialog answers with; none cancels it.
    public static string DialogAnswer;

    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }

    /// <summary>
    /// The scope is ignored and the callback runs before Login returns, unlike the SDK, which asks
    /// for the permissions in a dialog and answers later.
    /// </summary>
    public static void Login(string scope, Facebook.FacebookDelegate callback)
    {
        if (string.IsNullOrEmpty(DialogAnswer))
        {
            callback(new FBResult("", "Login cancelled"));
            return;
        }
        UserId = users.FirstOrDefault(u => u.Value == DialogAnswer).Key ?? (1000 + users.Count).ToString();
        users[UserId] = DialogAnswer;
        IsLoggedIn = true;
        callback(new FBResult("{\"id\":\"" + UserId + "\"}", null));
    }

    // For the host: nobody signed in and an empty graph.
    public static void Clear()
    {
        IsLoggedIn = false;
        UserId = null;
        users.Clear();
        scores.Clear();
        achievements.Clear();
    }

    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData)
    {
        // Anything after '?' is dropped, so fields and other parameters are ignored, unlike the
        // Graph API, which applies them.
        string path = query.Split('?')[0];
        if (!IsLoggedIn)
        {
            callback(new FBResult("", "Not logged in"));
        }
        else if (method == Facebook.HttpMethod.POST && path == "/me/scores")
        {
            long score = long.Parse(formData["score"]);
            long best;
            if (!scores.TryGetValue(UserId, out best) || score > best) scores[UserId] = score;
            callback(new FBResult("true", null));
        }
        else if (method == Facebook.HttpMethod.POST && path == "/me/achievements")
        {
            achievements.Add(UserId + " " + formData["achievement"]);
            Debug.Log("Achievement " + formData["achievement"]);
            callback(new FBResult("true", null));
        }
        else if (method == Facebook.HttpMethod.GET && path == "/app/scores")
        {
            var data = scores.OrderByDescending(s => s.Value).Select(s => new { user = new { id = s.Key, name = users[s.Key] }, score = s.Value });
            callback(new FBResult(JsonSerializer.Serialize(new { data = data }), null));
        }
        else
        {
            callback(new FBResult("", "Unsupported query " + query));
        }
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST }

    public delegate void FacebookDelegate(FBResult result);
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
        public static object Deserialize(string json)
        {
            // Empty or malformed text throws here, whereas MiniJSON gives null.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Convert(document.RootElement);
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
