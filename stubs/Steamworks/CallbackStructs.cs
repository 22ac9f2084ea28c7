// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

namespace Steamworks
{
    /// <summary>Sent when the Steam overlay opens (m_bActive 1) or closes (0).</summary>
    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    /// <summary>Answer to SteamUserStats.RequestCurrentStats.</summary>
    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    /// <summary>
    /// Sent after SteamUserStats.StoreStats for each achievement stored; m_nMaxProgress 0 means a
    /// full unlock rather than a progress update.
    /// </summary>
    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }
}
