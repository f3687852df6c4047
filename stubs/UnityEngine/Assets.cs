// Stands in for the game engine's assets, renderers and device services (UnityEngine, 4.x era):
// blank named sprites and sounds, cameras, animators, particles, vibration, Game Center (Social) and
// web requests (WWW), which go over real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Runtime.Live().Find(o => o.tag == "MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // Screen and world share their x and y: the host's taps are world points.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, 0f); }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
    }

    /// <summary>
    /// Records the state or trigger last played.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void SetTrigger(string name) { state = name; }
        public void StopPlayback() { state = ""; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Vibrate"); }
    }

    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    /// <summary>
    /// Game Center: the local player signs in at once, and the best score of each leaderboard is kept.
    /// </summary>
    public static class Social
    {
        internal static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();
        public static readonly LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard:" + string.Concat(scores.Select(s => " " + s.Key + " " + s.Value)));
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// A web request, done by the time it is made: a coroutine that yields it resumes on the next pass.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                request.Headers.ConnectionClose = true;
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                HttpResponseMessage response = client.Send(request);
                text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }
    }
}
