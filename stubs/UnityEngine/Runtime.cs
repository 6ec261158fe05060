// Stand-in for UnityEngine (Unity's engine): Time, Application, Debug, PlayerPrefs, Screen, Input, SystemInfo, Gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances only by the frame time passed to BeginFrame, not by the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }
        static float s_levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
        internal static void MarkLevelLoad() { s_levelLoadTime = time; }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0; s_timeScale = 1f; fixedDeltaTime = 0.02f; s_levelLoadTime = 0f;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        /// <summary>
        /// Fixed at false, whereas Unity reports true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isFocused { get; internal set; } = true;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.welbevel.wargame";
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "WarGame");
                try { Directory.CreateDirectory(p); } catch (Exception) { }
                return p;
            }
        }
        /// <summary>
        /// Only logs the address, whereas Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Quit(0); }
        /// <summary>
        /// The exit code is ignored and the process is not ended: the first call sets
        /// Host.QuitRequested, sends OnApplicationQuit and raises quitting, and later calls do
        /// nothing, while Unity shuts the player down with that code.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (Host.QuitRequested) return;
            Host.QuitRequested = true;
            Engine.ApplicationMessage("OnApplicationQuit", null);
            try { quitting?.Invoke(); } catch (Exception e) { Engine.Report(e); }
        }
        internal static void RaiseLog(string msg, string stack, LogType t)
        {
            var h = logMessageReceived;
            if (h == null) return;
            try { h(msg, stack, t); } catch (Exception) { }
        }
        internal static void Reset() { logMessageReceived = null; quitting = null; focusChanged = null; isFocused = true; }
    }

    // All log output goes to standard error so standard output stays the game's own.
    public static class Debug
    {
        static void Write(LogType t, string msg, string stack = "")
        {
            string prefix = t == LogType.Log ? "" : t == LogType.Warning ? "Warning: " : t == LogType.Exception ? "Exception: " : "Error: ";
            Console.Error.WriteLine(prefix + msg);
            Application.RaiseLog(msg, stack, t);
        }
        static string Str(object o) { return o == null ? "Null" : Convert.ToString(o, CultureInfo.InvariantCulture); }
        public static void Log(object message) { Write(LogType.Log, Str(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
        public static void LogError(object message) { Write(LogType.Error, Str(message)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.ToString(), exception?.StackTrace ?? ""); }
        /// <summary>
        /// Empty body: nothing is drawn, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json: {"ints":{..},"floats":{..},"strings":{..}}, written on every change.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();
        static readonly Dictionary<string, float> s_floats = new Dictionary<string, float>();
        static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>();
        static string s_file;

        static void Ensure() { if (s_file == null) Load(); }
        static string FilePath() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }

        internal static void Load()
        {
            s_ints.Clear(); s_floats.Clear(); s_strings.Clear();
            s_file = FilePath();
            if (!File.Exists(s_file)) return;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(s_file)))
                {
                    var root = doc.RootElement;
                    if (root.TryGetProperty("ints", out var ints))
                        foreach (var p in ints.EnumerateObject()) s_ints[p.Name] = p.Value.GetInt32();
                    if (root.TryGetProperty("floats", out var floats))
                        foreach (var p in floats.EnumerateObject()) s_floats[p.Name] = (float)p.Value.GetDouble();
                    if (root.TryGetProperty("strings", out var strings))
                        foreach (var p in strings.EnumerateObject()) s_strings[p.Name] = p.Value.GetString();
                }
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + s_file + ": " + e.Message); }
        }

        static void Write()
        {
            try
            {
                var opts = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (var ms = new MemoryStream())
                {
                    using (var w = new Utf8JsonWriter(ms, opts))
                    {
                        w.WriteStartObject();
                        w.WriteStartObject("ints"); foreach (var kv in s_ints) w.WriteNumber(kv.Key, kv.Value); w.WriteEndObject();
                        w.WriteStartObject("floats"); foreach (var kv in s_floats) w.WriteNumber(kv.Key, kv.Value); w.WriteEndObject();
                        w.WriteStartObject("strings"); foreach (var kv in s_strings) w.WriteString(kv.Key, kv.Value); w.WriteEndObject();
                        w.WriteEndObject();
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(s_file));
                    var tmp = s_file + ".tmp";
                    File.WriteAllBytes(tmp, ms.ToArray());
                    File.Move(tmp, s_file, true);
                }
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write " + s_file + ": " + e.Message); }
        }

        static void Remove(string key) { s_ints.Remove(key); s_floats.Remove(key); s_strings.Remove(key); }

        public static void SetInt(string key, int value) { Ensure(); Remove(key); s_ints[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Ensure(); Remove(key); s_floats[key] = value; Write(); }
        public static void SetString(string key, string value) { Ensure(); Remove(key); s_strings[key] = value ?? ""; Write(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { Ensure(); return s_ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { Ensure(); return s_floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { Ensure(); return s_strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void Save() { Ensure(); Write(); }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 with no public setter, whereas Unity reports the real window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        internal static void Reset() { width = 1920; height = 1080; orientation = ScreenOrientation.LandscapeLeft; }
    }

    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public TouchType type { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331
    }

    // Neutral input unless the host sets values: SetAxis, SetButton, SetKey, SetMouseButton, touches, acceleration, mousePosition.
    public static class Input
    {
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> s_buttons = new Dictionary<string, int>();   // value: frame pressed
        static readonly Dictionary<KeyCode, int> s_keys = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, int> s_released = new Dictionary<string, int>();
        public static readonly List<Touch> Touches = new List<Touch>();

        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static int touchCount { get { return Touches.Count; } }

        /// <summary>
        /// An unknown name gives 0 here, whereas Unity throws an ArgumentException for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out var v) ? v : 0f; }

        internal static void Reset()
        {
            s_axes.Clear(); s_buttons.Clear(); s_keys.Clear(); s_released.Clear(); Touches.Clear();
            acceleration = new Vector3(0f, 0f, -1f); mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Empty body: no icon is drawn, unlike Unity, which draws it in the Scene view.
        /// </summary>
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
