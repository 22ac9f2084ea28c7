// Stand-in for the PlayFab client SDK (a sign-in and analytics service), not the real SDK: it talks
// to no server, creates no account and keeps everything in memory. Only what src calls, with the
// SDK's names.

using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public bool? CreateAccount;
        public string CustomId;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class WriteClientPlayerEventRequest
    {
        public string EventName;
        public Dictionary<string, object> Body;
    }

    public class WriteEventResponse
    {
    }
}
