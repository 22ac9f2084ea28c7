// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

namespace Steamworks
{
    public static class SteamUtils
    {
        /// <summary>
        /// The running app's id. The stand-in gives 480, the id of Steamworks' public example app,
        /// as no app id file is read.
        /// </summary>
        public static AppId_t GetAppID()
        {
            return new AppId_t(480);
        }
    }
}
