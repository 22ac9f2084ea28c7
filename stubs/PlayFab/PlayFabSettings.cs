// Stand-in for the PlayFab client SDK (a sign-in and analytics service), not the real SDK: it talks
// to no server, creates no account and keeps everything in memory. Only what src calls, with the
// SDK's names.

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>The title id that calls use when their request gives none.</summary>
        public static string TitleId;
    }
}
