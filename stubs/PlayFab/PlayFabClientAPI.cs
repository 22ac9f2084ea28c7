// Stand-in for the PlayFab client SDK (a sign-in and analytics service), not the real SDK: it talks
// to no server, creates no account and keeps everything in memory. Only what src calls, with the
// SDK's names.

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// Client calls. Each answers synchronously, inside the call, on its result or error callback.
    /// </summary>
    public static class PlayFabClientAPI
    {
        /// <summary>Every event written, in order, with its name and body, for tests to read.</summary>
        public static readonly List<WriteClientPlayerEventRequest> WrittenEvents = new List<WriteClientPlayerEventRequest>();

        private static readonly HashSet<string> seenPlayFabIds = new HashSet<string>();

        /// <summary>
        /// Signs in with a custom id. The PlayFabId is computed from the CustomId (the first 8 bytes
        /// of its SHA-256, as 16 upper-case hex digits), so the same id always gives the same
        /// PlayFabId; NewlyCreated is true the first time that id is seen in this process, which
        /// needs CreateAccount true. A missing title id (request's, else PlayFabSettings.TitleId) or
        /// custom id answers on the error callback.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            string titleId = string.IsNullOrEmpty(request.TitleId) ? PlayFabSettings.TitleId : request.TitleId;
            if (string.IsNullOrEmpty(titleId))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "TitleId is missing: set it in the request or in PlayFabSettings.TitleId." });
                return;
            }
            if (string.IsNullOrEmpty(request.CustomId))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "CustomId is missing." });
                return;
            }

            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(request.CustomId));
            string playFabId = Convert.ToHexString(hash, 0, 8);
            bool isNew = !seenPlayFabIds.Contains(playFabId);
            if (isNew && request.CreateAccount != true)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found: no account for this CustomId and CreateAccount is not true." });
                return;
            }
            seenPlayFabIds.Add(playFabId);
            resultCallback?.Invoke(new LoginResult { PlayFabId = playFabId, NewlyCreated = isNew });
        }

        /// <summary>
        /// Records the event (a copy of its name and body) in WrittenEvents and answers the result
        /// callback, if one is given.
        /// </summary>
        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            WrittenEvents.Add(new WriteClientPlayerEventRequest
            {
                EventName = request.EventName,
                Body = request.Body == null ? null : new Dictionary<string, object>(request.Body),
            });
            resultCallback?.Invoke(new WriteEventResponse());
        }
    }
}
