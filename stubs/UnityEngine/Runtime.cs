// Stand-in for the Unity engine (time, logging, application, storage, screen, input, resources);
// not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return Engine.GameTime; } }
        public static float deltaTime { get { return Engine.FrameStep * timeScale; } }
        public static float realtimeSinceStartup { get { return Engine.RealTime; } }
        public static int frameCount { get { return Engine.FrameCount; } }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, where Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, e.StackTrace); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        /// <summary>
        /// The DrawLine and DrawRay overloads do nothing in this stub, while Unity draws the line
        /// in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }

        static void Write(LogType type, object message, string stack = null)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (Console.Out) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stack ?? Environment.StackTrace, type);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback s_legacy, s_legacyThreaded;
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static void RegisterLogCallback(LogCallback handler) { s_legacy = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_legacyThreaded = handler; }
        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            logMessageReceived?.Invoke(condition, stack, type);
            logMessageReceivedThreaded?.Invoke(condition, stack, type);
            s_legacy?.Invoke(condition, stack, type);
            s_legacyThreaded?.Invoke(condition, stack, type);
        }

        /// <summary>The data folder (setting ELRANIX_DATA; default .data under the working directory).</summary>
        public static string DataRoot { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("ELRANIX_DATA") ?? ".data"); } }
        /// <summary>
        /// Each data path is a folder under DataRoot that is created on every read, unlike Unity,
        /// where the platform sets these paths.
        /// </summary>
        static string Folder(string name) { var p = Path.Combine(DataRoot, name); Directory.CreateDirectory(p); return p; }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string dataPath { get { return Folder("data"); } }
        public static string streamingAssetsPath { get { return Folder("streaming"); } }
        /// <summary>
        /// Fixed values in this stub: platform always reads Android and isEditor always reads
        /// false, whatever host runs the program.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "";
        public static string identifier { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The connection (setting ELRANIX_NETWORK: wifi, mobile or none).</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                switch (Environment.GetEnvironmentVariable("ELRANIX_NETWORK"))
                {
                    case "mobile": return NetworkReachability.ReachableViaCarrierDataNetwork;
                    case "none": return NetworkReachability.NotReachable;
                    default: return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
            }
        }
        public static bool isQuitting { get; private set; }
        /// <summary>
        /// OpenURL and Quit only print a line here, and Quit also sets isQuitting, while Unity
        /// opens the link and closes the player.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application.OpenURL] " + url); }
        public static void Quit() { Console.WriteLine("[Application.Quit]"); isQuitting = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string FilePath { get { return Path.Combine(Application.DataRoot, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) s_values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return s_values;
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.DataRoot);
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }
        /// <summary>
        /// Every set and every successful DeleteKey rewrites the whole file at once, whereas Unity
        /// keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        static ScreenOrientation s_orientation = ScreenOrientation.Portrait;
        public static ScreenOrientation orientation
        {
            get { return s_orientation; }
            set { if (s_orientation != value) Console.WriteLine("[Screen.orientation] " + value); s_orientation = value; }
        }
        static bool Landscape { get { return s_orientation == ScreenOrientation.LandscapeLeft || s_orientation == ScreenOrientation.LandscapeRight; } }
        /// <summary>
        /// Screen size is a fixed 1080 by 1920, swapped to 1920 by 1080 for LandscapeLeft or
        /// LandscapeRight, unlike Unity's real screen resolution.
        /// </summary>
        public static int width { get { return Landscape ? 1920 : 1080; } }
        public static int height { get { return Landscape ? 1080 : 1920; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    /// <summary>Input as the host player gives it: keys pressed by typed commands, touches of the gestures.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>();
        static readonly List<Touch> s_touches = new List<Touch>();
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        static float s_mouseX, s_mouseY;
        /// <summary>
        /// Any other axis name gives 0 here, while Unity reads the axes set up in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse X" ? s_mouseX : axisName == "Mouse Y" ? s_mouseY : 0f; }
        public static void SetAxes(float mouseX, float mouseY) { s_mouseX = mouseX; s_mouseY = mouseY; }
        /// <summary>The player presses a key: down this frame, up the next.</summary>
        public static void PressKey(KeyCode key) { s_down.Add(key); s_held.Add(key); }
        public static void SetTouches(IEnumerable<Touch> touches) { s_touches.Clear(); s_touches.AddRange(touches); }
        /// <summary>
        /// A key from PressKey is held only until the frame ends, so GetKey and GetKeyDown are true
        /// in that frame and GetKeyUp in the next, unlike Unity, where GetKey stays true while the
        /// key is down. Touches, phases included, stay as set until SetTouches replaces them.
        /// </summary>
        internal static void EndFrame()
        {
            s_up.Clear();
            foreach (var k in s_down) { s_up.Add(k); s_held.Remove(k); }
            s_down.Clear();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_loaded = new Dictionary<string, GameObject>();
        /// <summary>The app's start registers the view that builds the prefab at a Resources path.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (s_prefabs.TryGetValue(path, out var build) && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                if (!s_loaded.TryGetValue(path, out var prefab) || !prefab)
                    s_loaded[path] = prefab = Engine.Build(build, true);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            // For any other asset type, every path, even one with no asset, gives a new empty
            // instance named by the path, where Unity returns null.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path;
            return asset;
        }
        /// <summary>
        /// In this stub LoadAll always gives an empty array, and UnloadAsset does nothing.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object asset) { }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
    }
}
