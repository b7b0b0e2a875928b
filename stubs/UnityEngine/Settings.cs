// Stand-in for Unity's global services (not Unity's code): Time, Input, Cursor, PlayerPrefs,
// Application, Debug, Screen, QualitySettings, RenderSettings, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static class Time
    {
        internal static double now, unscaledNow;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        internal static void Reset() { now = unscaledNow = 0; deltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
        static Vector2 mouse;
        static float scroll;
        internal static Vector2 pendingMouse;
        internal static float pendingScroll;
        static Vector3? position;

        internal static void Reset()
        {
            held.Clear(); down.Clear(); queued.Clear();
            mouse = pendingMouse = Vector2.zero; scroll = pendingScroll = 0; position = null;
        }
        internal static void Queue(KeyCode key, bool press) => queued.Add((key, press));
        internal static void NextFrame()
        {
            down.Clear();
            foreach (var (key, press) in queued)
            {
                if (press && held.Add(key)) down.Add(key);
                if (!press) held.Remove(key);
            }
            queued.Clear();
            mouse = pendingMouse; pendingMouse = Vector2.zero;
            scroll = pendingScroll; pendingScroll = 0;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => down.Count > 0;
        public static Vector2 mouseScrollDelta => new Vector2(0, scroll);
        public static Vector3 mousePosition
        {
            get => position ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            internal set => position = value;
        }

        /// <summary>
        /// GetAxis returns the raw value without Unity's smoothing. Only the three mouse axes read
        /// anything. Names such as "Horizontal" read 0 instead of keyboard input, and an undefined
        /// name reads 0 where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return mouse.x;
                case "Mouse Y": return mouse.y;
                case "Mouse ScrollWheel": return scroll;
                default: return 0;
            }
        }

        public static bool GetButtonDown(string buttonName) => VirtualButtons.Key(buttonName) is KeyCode k && down.Contains(k);
    }

    /// <summary>The project's virtual buttons (ProjectSettings/InputManager.asset, copied beside the build).</summary>
    static class VirtualButtons
    {
        static Dictionary<string, KeyCode?> buttons;

        internal static KeyCode? Key(string name)
        {
            if (buttons == null) Load();
            if (!buttons.TryGetValue(name, out var key)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return key;
        }

        static void Load()
        {
            buttons = new Dictionary<string, KeyCode?>();
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.asset");
            if (!File.Exists(path)) return;
            string name = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim().TrimStart('-').Trim();
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string field = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
                if (field == "m_Name") { name = value; buttons[name] = null; }
                else if (field == "positiveButton" && name != null) buttons[name] = KeyFromName(value);
            }
        }

        // Unity's key names: "e", "left shift", "mouse 0", "space".
        static KeyCode? KeyFromName(string keyName)
        {
            string joined = string.Concat(keyName.Split(' ').Select(w => w.Length == 0 ? w : char.ToUpperInvariant(w[0]) + w.Substring(1)));
            if (joined.Length == 1 && char.IsDigit(joined[0])) joined = "Alpha" + joined;
            return Enum.TryParse(joined, true, out KeyCode k) ? k : (KeyCode?)null;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        internal static Texture2D texture;
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>
        /// The hotspot and cursorMode arguments are ignored here. Unity uses them to place and draw
        /// the cursor.
        /// </summary>
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode cursorMode) { texture = tex; }
        internal static void Reset() { texture = null; visible = true; lockState = CursorLockMode.None; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reset()
        {
            if (File.Exists(FilePath)) File.Delete(FilePath);
            values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        /// <summary>
        /// Values reach the file only through Save, which rewrites the whole file. Unlike Unity,
        /// nothing is written on quit, so values set after the last Save are lost.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event Action quitting;
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "persistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Quit only raises quitting here and the process keeps running, unlike a Unity player,
        /// which exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        internal static void Log(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
        internal static void Reset() { quitting = null; logMessageReceived = null; targetFrameRate = -1; }
    }

    public static class Debug
    {
        /// <summary>
        /// Log messages go only to logMessageReceived subscribers, and the stack trace passed to
        /// them is always empty, where Unity supplies one. Only LogException also writes to
        /// standard error.
        /// </summary>
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", LogType.Log);
        public static void LogWarning(object message) => Application.Log(message?.ToString() ?? "Null", LogType.Warning);
        public static void LogError(object message) => Application.Log(message?.ToString() ?? "Null", LogType.Error);
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
            Application.Log(exception.GetType().Name + ": " + exception.Message, LogType.Exception);
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 in this stub. Setting fullScreen or
        /// fullScreenMode only stores the value and changes neither size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
    }

    public static class QualitySettings
    {
        static int level;
        public static int vSyncCount { get; set; }
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() => level;
        internal static void Reset() { level = 0; vSyncCount = 0; }
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1;
        public static Material skybox { get; set; }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Engine.AllObjects().SelectMany(g => g.components.OfType<T>().Concat(g is T t ? new[] { t } : new T[0]))
                .Where(o => !o.destroyed).ToArray();
    }
}
