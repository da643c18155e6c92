using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and plays them with the host's input lines.</summary>
static class Game
{
    static Game() { Scenes.Register(); }

    public static void Load(string scene)
    {
        Time.timeScale = 1;
        Application.quitRequested = false;
        Input.SetState(new string[0], new Dictionary<string, float>());
        EngineHost.Frame();
        EngineHost.LoadScene(scene);
    }

    /// <summary>Level1 with its intro skipped by Escape, Escape.</summary>
    public static void Level()
    {
        Load("Level1");
        Play("1 Escape", "30", "1 Escape", "2");
    }

    /// <summary>Runs the host's input lines and returns the screen printed after them.</summary>
    public static string Play(params string[] lines)
    {
        foreach (string line in lines) Host.Step(line);
        return Host.Screen();
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
    public static void Put(string name, float x, float y) { GameObject.Find(name).transform.position = new Vector3(x, y, 0); }

    /// <summary>The mouse word that points at a world point through the main camera.</summary>
    public static string Aim(float x, float y)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        return string.Format(CultureInfo.InvariantCulture, "mouse={0},{1}", s.x, s.y);
    }

    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static T Field<T>(object target, string name) { return (T)target.GetType().GetField(name, Any).GetValue(target); }
    public static void SetField(object target, string name, object value) { target.GetType().GetField(name, Any).SetValue(target, value); }
}
