// Part of the Unity engine stand-in (not the real engine): Debug, Input (state set by the host), KeyCode,
// PlayerPrefs (a file-backed key/value store), Screen, Resolution, Application, SystemLanguage, Cursor,
// SystemInfo and the inspector attributes. Written from what the game's code calls; the members marked
// "host" are the stand-in's own, for the host program and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Static classes hold the process-wide state: the host calls Input's setters and EndFrame each
    /// frame so that the Down queries work, and PlayerPrefs loads its file lazily on the first get
    /// or set and writes it only in Save. Screen, Application and Cursor just store what the game
    /// sets, with no effect on a real window.
    /// </summary>
    public static class Debug
    {
        // host: Log messages kept for tests; logToConsole off silences the console echo.
        public static readonly List<string> logs = new List<string>();
        public static bool logToConsole = true;

        public static void Log(object message) => Write(logs, "Log", message);
        public static void LogWarning(object message) => Write(null, "Warning", message);
        public static void LogError(object message) => Write(null, "Error", message);

        private static void Write(List<string> list, string kind, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            list?.Add(text);
            if (logToConsole) Console.Error.WriteLine("[Unity " + kind + "] " + text);
        }
    }

    // Values as Unity numbers them.
    public enum KeyCode
    {
        Backspace = 8, Return = 13, Escape = 27, Space = 32,
        Minus = 45,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Numlock = 300,
        Mouse0 = 323,
    }

    // The old input manager. The host sets the state; a key or button set before a frame reads as
    // Down during that frame only, since EndFrame (called by the frame step) copies current to previous.
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> buttons = new HashSet<string>(), buttonsBefore = new HashSet<string>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        private static Vector3 mouse;

        /// <summary>
        /// Returns the stored value with no smoothing, the same as GetAxisRaw, and 0 for an unknown
        /// name; Unity smooths GetAxis and throws ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        /// <summary>
        /// An unknown name gives false here, while Unity throws ArgumentException for a button that
        /// is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !buttonsBefore.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => mouse;
        public static bool anyKey => keys.Count > 0 || buttons.Count > 0;
        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in keys) if (!keysBefore.Contains(k)) return true;
                foreach (string b in buttons) if (!buttonsBefore.Contains(b)) return true;
                return false;
            }
        }

        // host
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        public static void EndFrame()
        {
            buttonsBefore.Clear(); buttonsBefore.UnionWith(buttons);
            keysBefore.Clear(); keysBefore.UnionWith(keys);
        }
        public static void ResetAll()
        {
            axes.Clear(); buttons.Clear(); buttonsBefore.Clear(); keys.Clear(); keysBefore.Clear();
            mouse = Vector3.zero;
        }
    }

    // Kept in a file: PLAYERPREFS_PATH, else a file in the temp folder. Loaded on first use, written by Save.
    // File lines: type (i, f, s) TAB key TAB value, with backslash, tab and line breaks escaped.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        private static string filePath;
        private static bool loaded;

        // host
        public static string path
        {
            get
            {
                if (filePath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                    filePath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.txt") : env;
                }
                return filePath;
            }
        }
        // host: point the store at a file and start empty (the file is read by nothing until Reload).
        public static void ResetForTests(string newPath)
        {
            filePath = newPath;
            store.Clear();
            loaded = true;
        }
        // host: forget what is in memory and read the file again on next use, as a new run would.
        public static void Reload()
        {
            store.Clear();
            loaded = false;
        }

        public static void SetInt(string key, int value) { Load(); store[key] = value; }
        public static void SetFloat(string key, float value) { Load(); store[key] = value; }
        public static void SetString(string key, string value) { Load(); store[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue) { Load(); return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static float GetFloat(string key, float defaultValue) { Load(); return store.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static string GetString(string key, string defaultValue) { Load(); return store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static void DeleteKey(string key) { Load(); store.Remove(key); }
        public static void DeleteAll() { Load(); store.Clear(); }

        /// <summary>
        /// Only this writes the file; Unity also writes preferences during OnApplicationQuit.
        /// </summary>
        public static void Save()
        {
            Load();
            var sb = new StringBuilder();
            foreach (var kv in store)
            {
                string type, value;
                if (kv.Value is int i) { type = "i"; value = i.ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float f) { type = "f"; value = f.ToString("R", CultureInfo.InvariantCulture); }
                else { type = "s"; value = Escape((string)kv.Value); }
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(value).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            File.Move(tmp, path, true);
        }

        private static void Load()
        {
            if (loaded) return;
            loaded = true;
            store.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) store[key] = i; break;
                    case "f": if (float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) store[key] = f; break;
                    case "s": store[key] = Unescape(parts[2]); break;
                }
            }
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int k = 0; k < s.Length; k++)
            {
                char c = s[k];
                if (c == '\\' && k + 1 < s.Length)
                {
                    char n = s[++k];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public enum ScreenOrientation { LandscapeLeft = 3 }

    // SetResolution takes effect at once (the engine applies it at the end of the frame).
    public static class Screen
    {
        private static readonly Resolution[] list =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1366, height = 768, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// A fixed list of four modes, where Unity reports the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => (Resolution[])list.Clone();

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    /// <summary>
    /// Numbered from zero, so the values differ from Unity's, whose list starts with Afrikaans.
    /// </summary>
    public enum SystemLanguage
    {
        English, Turkish,
    }

    public static class Application
    {
        // host: Quit only asks; the host ends its loop on quitRequested and sends OnApplicationQuit itself.
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Only records the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stored; Unity shows or hides the pointer.
        /// </summary>
        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        private static string id;

        // From UNITY_DEVICE_ID if set, else a SHA-1 of the machine name (40 hex digits, like the engine's).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
                    id = !string.IsNullOrEmpty(env) ? env
                        : Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists; Unity also has two- and three-type forms.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
