// Stand-in for Unity 4's engine services (UnityEngine.Time, Application, AsyncOperation, Input, KeyCode, Debug, Gizmos, PlayerPrefs, LayerMask): values fed by Host; logs go to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_DeltaTime, s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
        internal static double s_Time;
        internal static int s_FrameCount;

        internal static void Reset()
        {
            s_DeltaTime = 0f; s_TimeScale = 1f; s_FixedDeltaTime = 0.02f;
            s_Time = 0; s_FrameCount = 0;
        }

        public static float deltaTime { get { return s_DeltaTime; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = Math.Max(value, 0.0001f); } }
        public static float time { get { return (float)s_Time; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
        public static int frameCount { get { return s_FrameCount; } }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// The value is only stored; unlike Unity, nothing in this stub caps the frame rate by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }

        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Only logs the address, whereas Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Current = new HashSet<KeyCode>(), s_Previous = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();

        internal static void Reset()
        {
            s_Held.Clear(); s_Queued.Clear(); s_Current.Clear(); s_Previous.Clear(); s_Down.Clear();
        }

        // At the start of a frame: held keys plus keys pressed once since the last frame.
        internal static void NextFrame()
        {
            s_Previous = s_Current;
            s_Current = new HashSet<KeyCode>(s_Held);
            s_Down = new HashSet<KeyCode>(s_Queued);
            s_Current.UnionWith(s_Queued);
            s_Queued.Clear();
            foreach (KeyCode k in s_Current) if (!s_Previous.Contains(k)) s_Down.Add(k);
        }

        public static bool GetKey(KeyCode key) { return s_Current.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        /// <summary>
        /// Returns -1, 0 or 1 at once from the arrow and WASD keys, with no smoothing, and 0 for
        /// any other name; Unity eases the value by the input settings and throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        static float Axis(KeyCode pos1, KeyCode pos2, KeyCode neg1, KeyCode neg2)
        {
            float v = 0f;
            if (GetKey(pos1) || GetKey(pos2)) v += 1f;
            if (GetKey(neg1) || GetKey(neg2)) v -= 1f;
            return v;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        /// <summary>
        /// Does nothing here, whereas Unity pauses the editor.
        /// </summary>
        public static void Break() { }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws the box in the scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    // Key/value pairs in "PlayerPrefs.txt" under persistentDataPath, one "kind<TAB>key<TAB>value" a line, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_File;

        internal static void Load(string dir)
        {
            s_Values = new Dictionary<string, object>();
            s_File = Path.Combine(dir, "PlayerPrefs.txt");
            if (!File.Exists(s_File)) return;
            foreach (string line in File.ReadAllLines(s_File))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                if (p[0] == "i") s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "f") s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else s_Values[key] = v;
            }
        }

        public static void Save()
        {
            if (s_File == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in s_Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(s_File, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unity keeps such changes in memory until Save or quit rather than writing on every set.
        /// </summary>
        static void Set(string key, object value) { s_Values[key] = value; Save(); }
        static T Get<T>(string key, T def) { object v; return s_Values.TryGetValue(key, out v) && v is T t ? t : def; }

        /// <summary>
        /// Only string values can be read and set through this stub; Unity also offers int and
        /// float accessors, HasKey and DeleteKey.
        /// </summary>
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Fixed = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Patient", 8 }, { "Cell", 9 }, { "Boundary", 10 }, { "Enemy", 11 }, { "Faded", 12 },
            { "Floor", 13 }, { "Projectile", 14 }, { "Player", 15 },
        };

        // Fixed numbers for the names the scripts use; any other name a stable hash into 16..31.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int n;
            if (s_Fixed.TryGetValue(layerName, out n)) return n;
            // Unity returns -1 for a name that is not defined, but this stub never does for a
            // non-empty name.
            uint h = 2166136261;
            foreach (char c in layerName) { h ^= c; h *= 16777619; }
            n = 16 + (int)(h % 16);
            return n;
        }
    }
}
