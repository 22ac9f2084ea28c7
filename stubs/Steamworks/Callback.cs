// Stand-in for the Steamworks.NET client (the Steam API for C#), not the real SDK: it talks to no Steam
// client and keeps everything in memory. Only what src/SteamScript.cs calls, with the SDK's names.

using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// A registered handler for the Steam callback struct T. Every handler registered for T is
    /// called when a T is dispatched.
    /// </summary>
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> registered = new List<Callback<T>>();

        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            if (registered.Count == 0)
                SteamAPI.clearRegistrations += () => registered.Clear();
            registered.Add(callback);
            return callback;
        }

        /// <summary>
        /// Stand-in only: calls every handler registered for T at once. SteamAPI.RunCallbacks uses
        /// it for queued answers; a test or the host can use it to raise a callback such as
        /// GameOverlayActivated_t.
        /// </summary>
        public static void Dispatch(T param)
        {
            foreach (Callback<T> callback in registered.ToArray())
                callback.func(param);
        }
    }
}
