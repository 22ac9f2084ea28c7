// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Achievement flags kept in memory for the process. RequestCurrentStats and StoreStats return
    /// true and answer on a later frame (see SteamAPI.RunCallbacks) with UserStatsReceived_t and,
    /// for each achievement set since the last store, UserAchievementStored_t.
    /// </summary>
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly List<string> notStored = new List<string>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (achieved.Add(pchName))
                notStored.Add(pchName);
            return true;
        }

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t
            {
                m_nGameID = GameID(),
                m_eResult = EResult.k_EResultOK,
            });
            return true;
        }

        public static bool StoreStats()
        {
            foreach (string name in notStored)
            {
                SteamAPI.Post(new UserAchievementStored_t
                {
                    m_nGameID = GameID(),
                    m_rgchAchievementName = name,
                    m_nCurProgress = 0,
                    m_nMaxProgress = 0,
                });
            }
            notStored.Clear();
            return true;
        }

        /// <summary>
        /// Stand-in only, for tests: marks an achievement as already unlocked on Steam, as if from
        /// another machine, without the game knowing.
        /// </summary>
        public static void SetAchievedOnSteam(string pchName)
        {
            achieved.Add(pchName);
        }

        /// <summary>
        /// Stand-in only, for tests: forgets every achievement flag, the answers not yet delivered
        /// and every registered callback handler.
        /// </summary>
        public static void ResetForTests()
        {
            achieved.Clear();
            notStored.Clear();
            SteamAPI.Reset();
        }

        private static ulong GameID()
        {
            return new CGameID(SteamUtils.GetAppID()).m_GameID;
        }
    }
}
