// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    /// <summary>
    /// Start, stop and the callback pump. Answers queued by SteamUserStats are delivered by
    /// RunCallbacks (called each frame by SteamManager.Update) on a frame after the one that queued
    /// them, never on the same frame.
    /// </summary>
    public static class SteamAPI
    {
        private struct Pending
        {
            public int frame;
            public Action dispatch;
        }

        private static readonly List<Pending> pending = new List<Pending>();

        /// <summary>Set by Callback&lt;T&gt;.Create so ResetForTests can forget every handler.</summary>
        internal static Action clearRegistrations;

        /// <summary>Always succeeds: the stand-in needs no running Steam client.</summary>
        public static bool Init()
        {
            return true;
        }

        /// <summary>Drops the answers not yet delivered.</summary>
        public static void Shutdown()
        {
            pending.Clear();
        }

        /// <summary>Delivers every answer queued on another (earlier) frame, oldest first.</summary>
        public static void RunCallbacks()
        {
            int frame = Time.frameCount;
            var due = pending.FindAll(p => p.frame != frame);
            pending.RemoveAll(p => p.frame != frame);
            foreach (Pending p in due)
                p.dispatch();
        }

        /// <summary>Queues a callback to be dispatched by a later RunCallbacks.</summary>
        internal static void Post<T>(T param) where T : struct
        {
            pending.Add(new Pending { frame = Time.frameCount, dispatch = () => Callback<T>.Dispatch(param) });
        }

        /// <summary>Forgets the queued answers and every registered handler.</summary>
        internal static void Reset()
        {
            pending.Clear();
            clearRegistrations?.Invoke();
            clearRegistrations = null;
        }
    }
}
