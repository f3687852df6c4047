// The host's commands: load a scene, click, send a button's message, tap, wait, sign in to Facebook,
// and read the screen and the saved preferences.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Game
{
    /// <summary>
    /// One frame of simulated time, a sixtieth of a second; the constructor hands it to EngineHost
    /// and the "wait" command divides by it to turn seconds into frames.
    /// </summary>
    public const float FrameLength = 1f / 60f;

    // Starts afresh in the Menu: nothing saved, nobody signed in, nothing owned.
    public Game(string serverUrl, int seed)
    {
        // The host, Facebook and billing are cleared before the seed is set and the scenes are
        // registered with the server address, so the Menu is loaded by name only once its builder
        // exists.
        EngineHost.Reset();
        FB.Clear();
        Billing.Clear();
        EngineHost.Seed(seed);
        EngineHost.FrameLength = FrameLength;
        Scenes.Register(serverUrl);
        EngineHost.LoadScene("Menu");
        // A single frame runs so the Menu has had one update before Run reads its first line.
        Frames(1);
    }

    public static void Frames(int count)
    {
        // Advances the host exactly count frames; a count of zero or less runs none.
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    // The active object of that name, or null.
    public static GameObject Find(string name)
    {
        // Objects that are inactive, or sit under an inactive parent, are skipped; when several
        // active objects share the name, the first match in EngineHost.Objects is returned.
        return EngineHost.Objects.Find(go => go.name == name && go.activeInHierarchy);
    }

    public void Run(string line)
    {
        // Empty entries are dropped, so "click   Play" reads as "click Play"; a blank line or one
        // starting with # is neither echoed nor run.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        // Looked up once before the switch, but only "send" uses it.
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        switch (words[0])
        {
            case "scene":
                // With no name given, words[1] throws IndexOutOfRangeException, which Program
                // reports as a missing word.
                if (!Scenes.Names.Contains(words[1]))
                {
                    Console.WriteLine("scenes: " + string.Join(", ", Scenes.Names));
                    break;
                }
                // Without a third word the level comes from the saved CurrentSurvivalLevel
                // preference, 0 if unset; "scene SurvivalLevelMode 4" opens Scenes.Level(4).
                int level = words.Length > 2 ? int.Parse(words[2]) : PlayerPrefs.GetInt("CurrentSurvivalLevel", 0);
                // Only an explicit number on "scene Map" sets CheatsLevel, which the Map builder
                // reads once and clears.
                if (words[1] == "Map" && words.Length > 2) Scenes.CheatsLevel = level;
                // The campaign scene goes through GeneralEventSystem with its level-table entry;
                // every other scene loads by name alone.
                if (words[1] == "SurvivalLevelMode") GeneralEventSystem.Instance.LoadLevel(words[1], Scenes.Level(level));
                else Application.LoadLevel(words[1]);
                Frames(3);
                break;
            case "click":
                Click(words[1]);
                break;
            case "send":
                // Reports when no active object has that name or EngineHost.Message returns false;
                // the two frames run either way.
                if (target == null || !EngineHost.Message(target, words[2])) Console.WriteLine("no " + words[2] + " on " + words[1]);
                Frames(2);
                break;
            case "tap":
                // Invariant culture makes "1.5" parse the same on any locale; a non-number throws
                // FormatException, which Program reports.
                Vector2 point = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                // Began on one frame and Ended on the next, then the touches are cleared so later
                // frames see no finger.
                EngineHost.SetTouch(point, TouchPhase.Began);
                Frames(1);
                EngineHost.SetTouch(point, TouchPhase.Ended);
                Frames(1);
                EngineHost.ClearTouches();
                break;
            case "wait":
                // Seconds are rounded to whole frames: "wait 0.5" runs 30 frames, and "wait 0.01"
                // rounds 0.6 up to 1.
                Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength));
                break;
            case "login":
                // The dialog answer is set before the click; the login panel's Login button is
                // used unless it is off screen while the grid's Facebook button is on.
                FB.DialogAnswer = words[1];
                Click(Find("Login") == null && Find("Facebook") != null ? "Facebook" : "Login");
                break;
            case "show":
                Console.WriteLine("[" + Application.loadedLevelName + "]");
                // Only active roots are listed; Show then descends into active children.
                foreach (GameObject go in EngineHost.Objects.Where(o => o.transform.parent == null && o.activeSelf)) Show(go, 1);
                break;
            case "prefs":
                foreach (var pref in EngineHost.Prefs) Console.WriteLine("  " + pref.Key + " = " + pref.Value);
                break;
            default:
                Console.WriteLine("commands: scene NAME [N], click NAME, send NAME METHOD, tap X Y, wait SECONDS, login NAME, show, prefs");
                break;
        }
    }

    // Taps that interface object, as a finger would: only on screen and with its collider on.
    static void Click(string name)
    {
        GameObject target = Find(name);
        if (target == null) Console.WriteLine(name + " is not on screen");
        else if (target.collider != null && !target.collider.enabled) Console.WriteLine(name + " does not take clicks now");
        else target.SendMessage("OnClick");
        // Two frames run whether or not the click was delivered.
        Frames(2);
    }

    static void Show(GameObject go, int depth)
    {
        // Two spaces per level, so roots printed at depth 1 are indented by two.
        string line = new string(' ', depth * 2) + go.name;
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) line += " \"" + label.text + "\"";
        UI2DSprite sprite = go.GetComponent<UI2DSprite>();
        if (sprite != null && sprite.sprite2D != null) line += " sprite " + sprite.sprite2D.name;
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null && renderer.sprite != null) line += " sprite " + renderer.sprite.name;
        UIWidget widget = go.GetComponent<UIWidget>();
        // Alpha is printed only when it is not exactly 1, and size only when it differs from 100
        // by 100.
        if (widget != null && widget.alpha != 1f) line += " alpha " + widget.alpha.ToString("0.##", CultureInfo.InvariantCulture);
        if (widget != null && (widget.width != 100 || widget.height != 100)) line += " size " + widget.width + " by " + widget.height;
        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        if (bar != null) line += " value " + bar.value.ToString("0.##", CultureInfo.InvariantCulture);
        LeaderboardElement row = go.GetComponent<LeaderboardElement>();
        if (row != null) line += " " + row.Name + " " + row.Score;
        // A position is printed only for objects with a 2D collider or a SurvivalShoot component.
        if (go.collider2D != null || go.GetComponent<SurvivalShoot>() != null) line += " at " + go.transform.position;
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeSelf) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
