// Stand-in for the Unity engine's static services: Debug, Application, Time, Input, Screen, PlayerPrefs.
// Paths come from settings (README: KOF_DATA); PlayerPrefs are kept in a file in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        void Log(string tag, object message);
        void LogError(string tag, object message);
        void LogWarning(string tag, object message);
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
            public void Log(string tag, object message) { if (logEnabled) Write(LogType.Log, tag + ": " + message); }
            public void LogError(string tag, object message) { if (logEnabled) Write(LogType.Error, tag + ": " + message); }
            public void LogWarning(string tag, object message) { if (logEnabled) Write(LogType.Warning, tag + ": " + message); }
        }

        public static ILogger logger { get; } = new Logger();
        /// <summary>Every line logged, for the host: the start program prints them.</summary>
        public static event Action<LogType, string> Logged;

        static void Write(LogType type, string text)
        {
            if (Logged != null) Logged(type, text);
            else Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
        }
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null"); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null"); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e?.ToString()); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>The data folder: the setting KOF_DATA, else "data" under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("KOF_DATA");
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? "data" : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>
        /// Always LinuxPlayer, whatever system runs the program, while Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reports a local network without checking, while Unity reports the actual
        /// connection state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static void Quit() { Engine.QuitRequested = true; }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }
        /// <summary>
        /// Only logs the link and opens nothing, unlike Unity, which opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        /// <summary>
        /// Plain deltaTime, with none of the smoothing over frames that Unity applies.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// realtimeSinceStartup grows only by the dt passed here and ignores timeScale, whereas
        /// Unity reads it from a real clock.
        /// </summary>
        internal static void Advance(float dt) { time += dt * timeScale; realtimeSinceStartup += dt; frameCount++; }
        internal static void Reset() { time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19
    }

    /// <summary>Keys come from the host (Engine.PressKey); there is no mouse or touch screen.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.sKeysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return Engine.sKeysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.sKeysUp.Contains(key); }
        /// <summary>
        /// Names go through KeyCode parsing with case ignored, so "space" works but Unity's "up" or
        /// "left" give false, and an unknown name gives false here where Unity throws.
        /// </summary>
        public static bool GetKeyDown(string key) { return Enum.TryParse(key, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetKey(string key) { return Enum.TryParse(key, true, out KeyCode k) && GetKey(k); }
        public static bool GetKeyUp(string key) { return Enum.TryParse(key, true, out KeyCode k) && GetKeyUp(k); }
        public static bool anyKeyDown { get { return Engine.sKeysDown.Count > 0; } }
        public static int touchCount { get { return 0; } }
        /// <summary>
        /// Always empty, as touchCount is always zero, while Unity returns the characters typed
        /// this frame.
        /// </summary>
        public static string inputString { get { return ""; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sPrefs;
        static string sFile;

        static Dictionary<string, string> Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (sPrefs == null || sFile != file)
                {
                    sFile = file;
                    sPrefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return sPrefs;
            }
        }
        // A null key is the empty one, as the engine passes it.
        static void Set(string key, string value) { Prefs[key ?? ""] = value; Save(); }
        static string Get(string key) { return Prefs.TryGetValue(key ?? "", out string v) ? v : null; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key ?? ""); }
        public static void DeleteKey(string key) { Prefs.Remove(key ?? ""); Save(); }
        public static void Save() { File.WriteAllText(sFile, JsonSerializer.Serialize(sPrefs)); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(Get(key), out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine's name, not a generated identifier as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }
}
