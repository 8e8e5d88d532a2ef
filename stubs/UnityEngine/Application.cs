// Stand-in for the Unity engine (UnityEngine): the application, the log, saved preferences and the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every log line.</summary>
        public static event LogCallback logMessageReceived;
        /// <summary>Raised by Quit: the host ends.</summary>
        public static event Action quitting;

        /// <summary>The game's stores are phone stores.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>
        /// Always reports a local network, where Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The StreamingAssets folder beside the game's assembly.</summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>A writable folder: UNITY_PERSISTENT_DATA_PATH where set, else one under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "BRAVOLIO");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any Chinese culture gives ChineseSimplified and every language but Chinese,
                // Japanese and English gives Unknown; Unity tells Traditional Chinese apart and
                // names many more languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }

        internal static void Log(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace handed to handlers is always empty, where Unity passes one.
            logMessageReceived?.Invoke(text, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message, LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
        public static void LogError(object message) { Application.Log(message, LogType.Error); }
        public static void LogException(Exception exception) { Application.Log(exception, LogType.Exception); }
    }

    /// <summary>Saved preferences, kept in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (s_Prefs == null)
                {
                    s_Prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_Prefs;
            }
        }

        private static void Set(string key, string value)
        {
            Prefs[key] = value;
            // Every set writes the whole file at once, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return Prefs.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.WriteAllText(FilePath, "{}");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, where Unity gives the real screen size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }
}
