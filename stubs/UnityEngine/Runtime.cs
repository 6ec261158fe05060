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
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get; private set; }
        public static double realtimeSinceStartupAsDouble { get { return realtimeSinceStartup; } }
        public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
        public static float fixedTime { get { return time; } }
        public static float fixedUnscaledTime { get { return unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get { return false; } }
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

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isConsolePlatform { get { return false; } }
        public static bool isFocused { get; internal set; } = true;
        public static bool runInBackground { get; set; }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.welbevel.wargame";
        public static string productName { get; set; } = "WarGame";
        public static string companyName { get; set; } = "WelbeVel";
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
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
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            if (Host.QuitRequested) return;
            Host.QuitRequested = true;
            Engine.ApplicationMessage("OnApplicationQuit", null);
            try { quitting?.Invoke(); } catch (Exception e) { Engine.Report(e); }
        }
        internal static void SetFocus(bool f)
        {
            isFocused = f;
            try { focusChanged?.Invoke(f); } catch (Exception e) { Engine.Report(e); }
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
        public static bool isDebugBuild { get { return true; } }
        static void Write(LogType t, string msg, string stack = "")
        {
            string prefix = t == LogType.Log ? "" : t == LogType.Warning ? "Warning: " : t == LogType.Exception ? "Exception: " : "Error: ";
            Console.Error.WriteLine(prefix + msg);
            Application.RaiseLog(msg, stack, t);
        }
        static string Str(object o) { return o == null ? "Null" : Convert.ToString(o, CultureInfo.InvariantCulture); }
        public static void Log(object message) { Write(LogType.Log, Str(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogError(object message) { Write(LogType.Error, Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.ToString(), exception?.StackTrace ?? ""); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogAssertion(object message) { Write(LogType.Assert, Str(message)); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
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
        public static bool HasKey(string key) { Ensure(); return s_ints.ContainsKey(key) || s_floats.ContainsKey(key) || s_strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Ensure(); Remove(key); Write(); }
        public static void DeleteAll() { Ensure(); s_ints.Clear(); s_floats.Clear(); s_strings.Clear(); Write(); }
        public static void Save() { Ensure(); Write(); }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; set; } = 320f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
        internal static void Reset() { width = 1920; height = 1080; orientation = ScreenOrientation.LandscapeLeft; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float radius { get; set; }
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
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static bool mousePresent { get { return false; } }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool anyKey { get { return s_keys.Count > 0 || s_buttons.Count > 0; } }
        public static bool anyKeyDown { get { foreach (var f in s_keys.Values) if (f == Time.frameCount) return true; return false; } }
        public static int touchCount { get { return Touches.Count; } }
        public static Touch[] touches { get { return Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return Touches[index]; }

        static int PressFrame() { return Engine.InFrame ? Time.frameCount : Time.frameCount + 1; }
        public static void SetAxis(string name, float value) { s_axes[name] = value; }
        public static void SetButton(string name, bool down)
        {
            if (down) { if (!s_buttons.ContainsKey(name)) s_buttons[name] = PressFrame(); }
            else if (s_buttons.Remove(name)) s_released["b:" + name] = PressFrame();
        }
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (!s_keys.ContainsKey(key)) s_keys[key] = PressFrame(); }
            else if (s_keys.Remove(key)) s_released["k:" + key] = PressFrame();
        }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { var v = GetAxis(axisName); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
        public static bool GetButton(string buttonName) { return s_buttons.ContainsKey(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_buttons.TryGetValue(buttonName, out var f) && f == Time.frameCount; }
        public static bool GetButtonUp(string buttonName) { return s_released.TryGetValue("b:" + buttonName, out var f) && f == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return s_keys.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keys.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return s_released.TryGetValue("k:" + key, out var f) && f == Time.frameCount; }
        public static bool GetKey(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static void ResetInputAxes() { s_axes.Clear(); }

        internal static void Reset()
        {
            s_axes.Clear(); s_buttons.Clear(); s_keys.Clear(); s_released.Clear(); Touches.Clear();
            acceleration = new Vector3(0f, 0f, -1f); mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return "Stand-in"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsAccelerometer { get { return true; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
