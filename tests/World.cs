using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>A fresh engine and game for each test: no objects, the game's statics as a new process has
/// them, a new PlayerPrefs file, no input.</summary>
static class World
{
    static Dictionary<FieldInfo, object> initial;

    public static void Fresh()
    {
        Host.Reset();
        Input.ResetAll();
        Debug.logs.Clear();
        Debug.logToConsole = false;
        Application.quitRequested = false;
        Application.systemLanguage = SystemLanguage.English;
        Screen.SetResolution(1920, 1080, true);
        Cursor.visible = true;
        PlayerPrefs.ResetForTests(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
        UnityEngine.Random.InitState(7);
        Steamworks.SteamUserStats.ResetForTests();
        PlayFab.PlayFabClientAPI.WrittenEvents.Clear();
        ResetStatics();
    }

    /// <summary>Starts the program's scenes (example/) at the given build index.</summary>
    public static void Start(int scene)
    {
        Fresh();
        Scenes.Register();
        Host.LoadSceneNow(scene);
    }

    /// <summary>The random map as the menu starts it: full-boat mode, the first slot, that many players.</summary>
    public static PlayerScript StartRandom(int players = 1)
    {
        Fresh();
        Game.fullBoatMode = true;
        Menu.noOfPlayers = players;
        GameState.saveSlot = "saveSlot0:";
        Scenes.Register();
        Host.LoadSceneNow(3);
        Host.Run(0.2f);
        return Find<PlayerScript>("Player0");
    }

    /// <summary>Every live component of a type.</summary>
    public static T[] All<T>() where T : Component
    {
        List<T> all = new List<T>();
        foreach (GameObject go in Host.Objects) { T c = go.GetComponent<T>(); if (c != null) all.Add(c); }
        return all.ToArray();
    }

    // The game keeps its state in statics; each test gets them back as they were before any ran.
    static void ResetStatics()
    {
        Assembly game = typeof(Game).Assembly;
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in game.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object value)
    {
        if (value is Array a) return a.Clone();
        Type t = value?.GetType();
        if (t != null && t.IsGenericType && t.Namespace == "System.Collections.Generic")
            return Activator.CreateInstance(t, value);
        return value;
    }

    /// <summary>Presses a button for one frame, then lets it go for one frame.</summary>
    public static void Tap(string button)
    {
        Input.SetButton(button, true);
        Host.Step();
        Input.SetButton(button, false);
        Host.Step();
    }

    public static void TapKey(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Step();
        Input.SetKey(key, false);
        Host.Step();
    }

    /// <summary>Holds an axis for the given seconds of game time, then lets it go for one frame.</summary>
    public static void Axis(string axis, float value, float seconds = 0f)
    {
        Input.SetAxis(axis, value);
        if (seconds > 0f) Host.Run(seconds); else Host.Step();
        Input.SetAxis(axis, 0);
        Host.Step();
    }

    /// <summary>A file of the repository, by its path from the root.</summary>
    public static string RepoFile(params string[] parts)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, Path.Combine(parts));
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }
}
