using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the game: registers the scenes, feeds the typed input frame by frame and
/// prints what the screen shows.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        EngineHost.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Step(line)) continue;
            Console.Write(Screen());
            if (Application.quitRequested)
            {
                Console.WriteLine("Application quit.");
                return;
            }
        }
    }

    /// <summary>
    /// One input line: "N [KEY ...] [AXIS=VALUE ...] [mouse=X,Y]" holds these for N frames;
    /// "call OBJECT METHOD [ARG]" sends the message, as a click or an animation event, then runs a
    /// frame. Returns false for a blank or # line, which does nothing.
    /// </summary>
    public static bool Step(string line)
    {
        List<string> words = new List<string>();
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
        if (words.Count == 0 || words[0].StartsWith("#")) return false;

        if (words[0] == "call")
        {
            GameObject target = words.Count > 2 ? GameObject.Find(words[1]) : null;
            if (target == null) Console.WriteLine("No active object '" + (words.Count > 1 ? words[1] : "") + "' with that call.");
            else target.SendMessage(words[2], words.Count > 3 ? words[3] : null);
            Input.SetState(new string[0], new Dictionary<string, float>());
            EngineHost.Frame();
            return true;
        }

        int frames;
        if (!int.TryParse(words[0], out frames))
        {
            Console.WriteLine("Expected a frame count or 'call': " + line);
            return false;
        }
        List<string> keys = new List<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        foreach (string word in words.GetRange(1, words.Count - 1))
        {
            int eq = word.IndexOf('=');
            if (word.StartsWith("mouse="))
            {
                string[] xy = word.Substring(6).Split(',');
                Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0);
            }
            else if (eq > 0) axes[word.Substring(0, eq)] = Number(word.Substring(eq + 1));
            else if (IsKey(word)) keys.Add(word);
            else axes[word] = 1;
        }
        Input.SetState(keys, axes);
        for (int i = 0; i < frames && !Application.quitRequested; i++) EngineHost.Frame();
        return true;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>A KeyCode name or a key named as Unity names it; anything else is a button.</summary>
    static bool IsKey(string word)
    {
        KeyCode code;
        return Enum.TryParse(word, true, out code) || word.Contains(" ");
    }

    /// <summary>How an object is turned, where it is.</summary>
    static string Turned(Transform t)
    {
        Vector3 angles = t.rotation.eulerAngles;
        return angles.sqrMagnitude > 0.01f ? " turned " + angles : "";
    }

    /// <summary>The scene and time, then each active object with a renderer, each Text and Image shown, each sound playing.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendFormat(CultureInfo.InvariantCulture, "== {0} t={1:F2}s\n", SceneManager.GetActiveScene().name, Time.time);
        foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>())
            if (r.enabled) s.AppendFormat("  {0} {1}{2}\n", r.gameObject.name, r.transform.position, Turned(r.transform));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled) s.AppendFormat("  [{0}] {1}\n", t.gameObject.name, t.text);
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
            if (i.enabled && i.sprite) s.AppendFormat("  [{0}] <{1}>\n", i.gameObject.name, i.sprite.name);
        foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            foreach (AudioClip clip in a.clipsPlaying) s.AppendFormat("  (sound) {0}: {1}\n", a.gameObject.name, clip.name);
        return s.ToString();
    }
}
