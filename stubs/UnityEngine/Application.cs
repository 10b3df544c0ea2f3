// Stand-in for the Unity engine (not rebuilt): application settings the host sets, time, screen, input, log, preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WindowsWebPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isEditor = true;
        public static bool isPlaying = true;
        public static bool isWebPlayer = false;
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string dataPath = Directory.GetCurrentDirectory();
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
        public static string streamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;

        // What the scripts asked of the device: the host and tests read these.
        public static List<string> openedUrls = new List<string>();
        public static bool quitRequested;

        /// <summary>
        /// Only logs and records the URL here; nothing is opened, unlike Unity, which hands the URL
        /// to the device's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            openedUrls.Add(url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Time
    {
        public static int frameCount;
        public static float time;

        public static float realtimeSinceStartup
        {
            get { return (float)EngineLoop.s_Clock.Elapsed.TotalSeconds; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that the host may overwrite, unlike Unity, where width and height report
        /// the actual screen or window size.
        /// </summary>
        public static int width = 1136;
        public static int height = 640;
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        // Key state and tilt that the host sets; a key down lasts one frame.
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static void ResetInputAxes()
        {
            keysHeld.Clear();
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        public static event Action<string, string> logged;

        private static void Write(string kind, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(kind == "Log" ? text : kind + ": " + text);
            if (logged != null) logged(kind, text);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned here, unlike Unity, whose
        /// float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
    }

    // Saved as "key<TAB>value" lines in persistentDataPath/PlayerPrefs.txt.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (!File.Exists(file)) return prefs;
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            return prefs;
        }

        public static bool HasKey(string key) { return Load().ContainsKey(key); }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v;
            return Load().TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// Every SetFloat reads the file and rewrites all of it at once, unlike Unity, which keeps
        /// preferences in memory and by default writes them to disk on quit or on PlayerPrefs.Save.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in prefs) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), lines);
        }
    }

    public static class Types
    {
        public static Type GetType(string typeName, string assemblyName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetName().Name == assemblyName) return a.GetType(typeName);
            try
            {
                return Assembly.Load(assemblyName).GetType(typeName);
            }
            catch (IOException)
            {
                return null;
            }
        }

        // A class of the game's scripts, as AddComponent(string) finds it.
        internal static Type FindScriptType(string className)
        {
            Type t = GetType(className, "Assembly-CSharp");
            if (t == null) t = GetType(className, "Assembly-CSharp-firstpass");
            if (t == null) t = typeof(Types).Assembly.GetType("UnityEngine." + className);
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }
    }

    // This machine's values; the host may set others.
    public static class SystemInfo
    {
        public static string deviceModel = Environment.MachineName;
        public static string operatingSystem = Environment.OSVersion.ToString();
        public static int processorCount = Environment.ProcessorCount;
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}
