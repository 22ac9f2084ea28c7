// The start: a console program that does the engine's part. It registers the scene builders and the
// Resources prefabs (Scenes.Register), loads scene 0 (or the one given), then steps frames of 1/60 s, feeding typed keys
// to the game's input names (InputStr) and printing what the UI's texts show whenever it changes.
//
// Run: dotnet run --project example [-- [N] [--log]]   (N: the build index to open first instead of 0,
// e.g. 4 the demo end card, 5 the text menu; --log also shows the engine log on stderr)
//
// Keys (both modes): up/down/left/right arrows and w/a/s/d walk (Horizontal/Vertical; the arrows also
// drive the second keyboard player's axes, WASD the first's); enter = Submit + Interact; space =
// Interact; u = the second keyboard player's interact and i its magic (InteractKeyboard(1), Magic(1));
// esc = Cancel (skip the logo, back out of customization, pause/unpause); m = Magic;
// o/p = zoom in/out (ZoomKeyboard); + and - = faster/slower time (TimeSpeedKeyboard); f9, f10, f12 and
// any other letter or digit are passed on as raw keys.
//
// Interactive (stdin is a terminal): type keys. A terminal reports presses, not releases, so each key
// counts as held for half a second after its last press (keep it pressed to walk on: key repeat
// extends the hold). Frames run in real time. Ctrl+C ends the program.
//
// Scripted (stdin redirected): one command per line, run as fast as the frames go:
//   <key> [<key>...]      tap: the keys are down for one frame, then released (steps 1 frame)
//   hold <key> [...]      keep keys down until released (steps no frame)
//   release [<key> ...]   let the keys go, all held keys with none given (steps no frame)
//   wait <n>              step n frames; "wait <x>s" steps x seconds (e.g. wait 2.5s)
//   waitfor <text>        step until a shown text contains <text> (at most 60 s), then one frame
//                         more: a menu that has just opened takes no input in its first frame
//   mouse <x> <y>         move the pointer to screen pixels (origin bottom left)
//   click [<x> <y>]       press the mouse button for one frame (steps 1 frame)
//   quit                  end
//   # comment, or an empty line (steps 1 frame)
// The program ends at the end of input, on quit, or when the game calls Application.Quit; it then
// sends OnApplicationQuit to the scripts and saves PlayerPrefs, as the engine does.
//
// Output, checked after every frame: "[scene N]" when a scene is loaded; "Name: text" when a UI text (a UnityEngine.UI.Text
// that is active, enabled, not transparent and not empty) appears or changes, with the name of its
// object (line breaks shown as " / "; a text repeating one printed in the same frame, such as a text
// and its shadow, is printed once);
// "!! Type: message (at Class.Method)" the first time each exception comes out of the scripts.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float InteractiveHoldSeconds = 0.5f;

    static readonly HashSet<string> held = new HashSet<string>();
    static readonly Dictionary<string, float> heldUntil = new Dictionary<string, float>();
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static readonly HashSet<string> reported = new HashSet<string>();
    static int exceptionsSeen;
    static int lastScene = -1;
    static bool mouseDown;
    static volatile bool stop;

    static int Main(string[] args)
    {
        UnityEngine.Debug.logToConsole = Array.IndexOf(args, "--log") >= 0;
        Console.OutputEncoding = System.Text.Encoding.UTF8;

        Scenes.Register();
        int first = 0;
        foreach (string a in args) if (int.TryParse(a, out int n)) first = n;
        Host.LoadSceneNow(first);
        Report();

        if (Console.IsInputRedirected) RunScript(Console.In);
        else RunInteractive();

        Host.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
        Report();
        return 0;
    }

    // ---------------------------------------------------------------- the two input modes

    static void RunInteractive()
    {
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
        Console.WriteLine("Keys: arrows/WASD walk, Enter submit+interact, Space interact, Esc cancel/pause, M magic, U/I second keyboard player's interact/magic, O/P zoom, +/- time. Ctrl+C quits.");
        Stopwatch clock = Stopwatch.StartNew();
        double next = 0;
        while (!stop && !Application.quitRequested)
        {
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo k = Console.ReadKey(true);
                string key = KeyName(k);
                if (key != null) heldUntil[key] = Time.time + InteractiveHoldSeconds;
            }
            held.Clear();
            foreach (KeyValuePair<string, float> h in heldUntil) if (h.Value > Time.time) held.Add(h.Key);
            Frame();
            next += Time.deltaTime * 1000.0;
            double wait = next - clock.Elapsed.TotalMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
    }

    static string KeyName(ConsoleKeyInfo k)
    {
        switch (k.Key)
        {
            case ConsoleKey.UpArrow: return "up";
            case ConsoleKey.DownArrow: return "down";
            case ConsoleKey.LeftArrow: return "left";
            case ConsoleKey.RightArrow: return "right";
            case ConsoleKey.Enter: return "enter";
            case ConsoleKey.Spacebar: return "space";
            case ConsoleKey.Escape: return "esc";
            case ConsoleKey.Backspace: return "backspace";
            case ConsoleKey.OemPlus: case ConsoleKey.Add: return "+";
            case ConsoleKey.OemMinus: case ConsoleKey.Subtract: return "-";
        }
        if (k.Key >= ConsoleKey.F1 && k.Key <= ConsoleKey.F12) return "f" + (k.Key - ConsoleKey.F1 + 1);
        char c = char.ToLowerInvariant(k.KeyChar);
        if (c == '=' || c == '+') return "+";
        if (c == '-') return "-";
        if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')) return c.ToString();
        return null;
    }

    /// <summary>Runs a script of commands (see the top of this file) from input.</summary>
    public static void RunScript(System.IO.TextReader input)
    {
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.StartsWith("#")) continue;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            switch (command)
            {
                case "":
                    Frame();
                    break;
                case "quit":
                    return;
                case "hold":
                    for (int i = 1; i < words.Length; i++) held.Add(Known(words[i]));
                    break;
                case "release":
                    if (words.Length == 1) held.Clear();
                    for (int i = 1; i < words.Length; i++) held.Remove(words[i].ToLowerInvariant());
                    break;
                case "wait":
                    int frames = Frames(words.Length > 1 ? words[1] : "1");
                    for (int i = 0; i < frames && !Application.quitRequested; i++) Frame();
                    break;
                case "waitfor":
                    string text = line.Substring(line.IndexOf(' ') + 1).Trim();
                    int limit = Frames("60s");
                    for (int i = 0; i < limit && !Application.quitRequested && !Showing(text); i++) Frame();
                    if (!Showing(text)) Console.WriteLine("(waitfor: \"" + text + "\" not shown after 60 s)");
                    else Frame();
                    break;
                case "mouse":
                    Input.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2), 0f));
                    break;
                case "click":
                    if (words.Length >= 3) Input.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2), 0f));
                    mouseDown = true;
                    Frame();
                    mouseDown = false;
                    break;
                default:
                    List<string> tapped = new List<string>();
                    foreach (string w in words) { string k = Known(w); if (held.Add(k)) tapped.Add(k); }
                    Frame();
                    foreach (string k in tapped) held.Remove(k);
                    break;
            }
        }
    }

    static string Known(string word)
    {
        string k = word.ToLowerInvariant();
        switch (k)
        {
            case "return": return "enter";
            case "escape": return "esc";
            case "=": return "+";
        }
        return k;
    }

    static int Frames(string s)
    {
        if (s.EndsWith("s"))
            return (int)Math.Ceiling(float.Parse(s.Substring(0, s.Length - 1), CultureInfo.InvariantCulture) / Time.deltaTime - 1e-4);
        return int.Parse(s, CultureInfo.InvariantCulture);
    }

    static float Number(string[] words, int i)
    {
        return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0f;
    }

    // ---------------------------------------------------------------- one frame

    static void Frame()
    {
        ApplyInput();
        Host.Step();
        Report();
    }

    /// <summary>Sets the engine's input from the keys held now, as InputStr names them.</summary>
    static void ApplyInput()
    {
        bool up = held.Contains("up"), down = held.Contains("down"), left = held.Contains("left"), right = held.Contains("right");
        bool w = held.Contains("w"), s = held.Contains("s"), a = held.Contains("a"), d = held.Contains("d");
        Input.SetAxis(InputStr.Horizontal, Axis(right || d, left || a));
        Input.SetAxis(InputStr.Vertical, Axis(up || w, down || s));
        Input.SetAxis(InputStr.HorizontalKeyboard(0), Axis(d, a));
        Input.SetAxis(InputStr.VerticalKeyboard(0), Axis(w, s));
        Input.SetAxis(InputStr.HorizontalKeyboard(1), Axis(right, left));
        Input.SetAxis(InputStr.VerticalKeyboard(1), Axis(up, down));
        Input.SetAxis(InputStr.ZoomKeyboard, Axis(held.Contains("o"), held.Contains("p")));
        Input.SetAxis(InputStr.TimeSpeedKeyboard, Axis(held.Contains("+"), held.Contains("-")));

        bool enter = held.Contains("enter"), space = held.Contains("space");
        Input.SetButton(InputStr.Submit, enter);
        Input.SetButton(InputStr.Interact, enter || space);
        Input.SetButton(InputStr.InteractKeyboard(0), space);
        Input.SetButton(InputStr.InteractKeyboard(1), held.Contains("u"));
        Input.SetButton(InputStr.Cancel, held.Contains("esc"));
        Input.SetButton(InputStr.magic, held.Contains("m"));
        Input.SetButton(InputStr.Magic(0), held.Contains("m"));
        Input.SetButton(InputStr.Magic(1), held.Contains("i"));
        Input.SetButton(InputStr.Mouse, mouseDown);
        Input.SetMouseButton(0, mouseDown);

        Input.SetKey(KeyCode.UpArrow, up); Input.SetKey(KeyCode.DownArrow, down); Input.SetKey(KeyCode.LeftArrow, left); Input.SetKey(KeyCode.RightArrow, right);
        Input.SetKey(KeyCode.Return, enter); Input.SetKey(KeyCode.Space, space); Input.SetKey(KeyCode.Escape, held.Contains("esc"));
        Input.SetKey(KeyCode.Backspace, held.Contains("backspace"));
        Input.SetKey(KeyCode.Equals, held.Contains("+")); Input.SetKey(KeyCode.Minus, held.Contains("-"));
        for (char c = 'a'; c <= 'z'; c++) Input.SetKey(KeyCode.A + (c - 'a'), held.Contains(c.ToString()));
        for (char c = '0'; c <= '9'; c++) Input.SetKey(KeyCode.Alpha0 + (c - '0'), held.Contains(c.ToString()));
        for (int f = 1; f <= 12; f++) Input.SetKey(KeyCode.F1 + (f - 1), held.Contains("f" + f));
    }

    static float Axis(bool positive, bool negative) { return (positive ? 1f : 0f) - (negative ? 1f : 0f); }

    // ---------------------------------------------------------------- what the screen shows

    /// <summary>Prints the scene index on a load, new and changed texts, and new exceptions.</summary>
    static void Report()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        ReportExceptions();
        if (scene != lastScene)
        {
            // The texts of a scene just built are read after its first frame, when its scripts
            // have set them.
            lastScene = scene;
            shown.Clear();
            Console.WriteLine("[scene " + scene + "]");
            return;
        }
        HashSet<string> printed = new HashSet<string>();
        HashSet<Text> live = new HashSet<Text>();
        foreach (Text t in LiveTexts())
        {
            live.Add(t);
            string now = Visible(t);
            shown.TryGetValue(t, out string before);
            if (now == before) continue;
            shown[t] = now;
            if (now.Length == 0 || !printed.Add(now)) continue;
            Console.WriteLine(t.name + ": " + now);
        }
        List<Text> gone = new List<Text>();
        foreach (Text t in shown.Keys) if (!live.Contains(t)) gone.Add(t);
        foreach (Text t in gone) shown.Remove(t);
    }

    static bool Showing(string part)
    {
        foreach (Text t in LiveTexts()) if (Visible(t).IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0) return true;
        return false;
    }

    /// <summary>The text as shown: empty unless active, enabled, not transparent (nor under a transparent group).</summary>
    static string Visible(Text t)
    {
        if (!t.isActiveAndEnabled || t.color.a <= 0.02f || string.IsNullOrEmpty(t.text)) return "";
        for (Transform p = t.transform; p != null; p = p.parent)
        {
            CanvasGroup g = p.GetComponent<CanvasGroup>();
            if (g != null && g.alpha <= 0.02f) return "";
        }
        return t.text.Trim().Replace("\r", "").Replace("\n", " / ");
    }

    /// <summary>Every Text on a live object.</summary>
    static List<Text> LiveTexts()
    {
        List<Text> texts = new List<Text>();
        foreach (GameObject go in Host.Objects) texts.AddRange(go.GetComponents<Text>());
        return texts;
    }

    static void ReportExceptions()
    {
        while (exceptionsSeen < Host.exceptions.Count)
        {
            Exception e = Host.exceptions[exceptionsSeen++];
            string where = Where(e);
            string key = e.GetType().Name + e.Message + where;
            if (reported.Add(key)) Console.WriteLine("!! " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " (at " + where + ")" : ""));
        }
    }

    /// <summary>The first frame of the trace in the game's scripts, as Class.Method.</summary>
    static string Where(Exception e)
    {
        StackTrace trace = new StackTrace(e, false);
        foreach (StackFrame f in trace.GetFrames())
        {
            MethodBase m = f.GetMethod();
            if (m != null && m.DeclaringType != null && m.DeclaringType.Assembly.GetName().Name == "Assembly-CSharp")
                return m.DeclaringType.Name + "." + m.Name;
        }
        return "";
    }
}
