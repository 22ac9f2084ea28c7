using System.IO;
using UnityEngine;

/// <summary>A fresh engine for each test: no objects, a new PlayerPrefs file, no input.</summary>
static class World
{
    public static void Fresh()
    {
        Host.Reset();
        Input.ResetAll();
        Debug.ClearForTests();
        Debug.logToConsole = false;
        Application.quitRequested = false;
        PlayerPrefs.ResetForTests(Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N") + ".txt"));
        Random.InitState(7);
        Steamworks.SteamUserStats.ResetForTests();
        PlayFab.PlayFabClientAPI.WrittenEvents.Clear();
        PlayfabManager.instance = null;
        PlayfabManager.loggedIn = false;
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

    public static void Axis(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Host.Step();
        Input.SetAxis(axis, 0);
        Host.Step();
    }
}
