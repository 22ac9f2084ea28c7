// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>The local user's display name; the stand-in has no user, so a fixed placeholder.</summary>
        public static string GetPersonaName()
        {
            return "Player";
        }
    }
}
