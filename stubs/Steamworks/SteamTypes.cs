// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

namespace Steamworks
{
    /// <summary>A Steam application id.</summary>
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString() => m_AppId.ToString();
    }

    /// <summary>
    /// A game id. For an application it is the app id in the low 24 bits with the type bits (app = 0)
    /// above, so it equals the app id.
    /// </summary>
    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId & 0xFFFFFFu;
        }
    }

    /// <summary>Result codes, with the SDK's numbers.</summary>
    public enum EResult
    {
        k_EResultOK = 1,
    }
}
