// Stand-in for the PlayFab client SDK (a sign-in and analytics service), not the real SDK: it talks
// to no server, creates no account and keeps everything in memory. Only what src calls, with the
// SDK's names.

namespace PlayFab
{
    /// <summary>What the error callback of a failed call receives.</summary>
    public class PlayFabError
    {
        public string ErrorMessage;
    }
}
