// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.
// SteamManager is the SDK's sample MonoBehaviour (global namespace), not game code.

using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API in Awake and pumps its callbacks every Update. The first instance is kept
/// across scene loads; a later copy destroys itself.
/// </summary>
public class SteamManager : MonoBehaviour
{
    protected static SteamManager s_instance;

    protected bool m_bInitialized;

    /// <summary>True once an instance's Awake has started the Steam API, while that instance lives.</summary>
    public static bool Initialized => s_instance != null && s_instance.m_bInitialized;

    protected virtual void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    protected virtual void OnDestroy()
    {
        if (s_instance != this)
            return;
        s_instance = null;
        if (!m_bInitialized)
            return;
        SteamAPI.Shutdown();
    }

    protected virtual void Update()
    {
        if (!m_bInitialized)
            return;
        SteamAPI.RunCallbacks();
    }
}
