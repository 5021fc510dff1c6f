// Stand-in for UnityEngine.Application, Screen, SleepTimeout and SystemInfo: the game runs as a desktop
// player (LinuxPlayer unless StandIn.Platform says otherwise), headless, with a simulated screen.
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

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
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    /// <summary>
    /// The running player: platform, language, paths, frame rate, quitting.
    /// </summary>
    public static class Application
    {
        private static readonly string[] languageCodes =
        {
            "af", "ar", "eu", "be", "bg", "ca", "zh", "cs", "da", "nl", "en", "et", "fo", "fi", "fr", "de", "el", "he",
            "hu", "is", "id", "it", "ja", "ko", "lv", "lt", "nb", "pl", "pt", "ro", "ru", "sh", "sk", "sl", "es", "sv",
            "th", "tr", "uk", "vi"
        };

        internal static RuntimePlatform currentPlatform = RuntimePlatform.LinuxPlayer;
        internal static NetworkReachability? reachabilityOverride;
        internal static bool quitRequested;

        public static RuntimePlatform platform
        {
            get { return currentPlatform; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        internal static string companyName
        {
            // A fixed value, unlike Unity, which returns the company name set in the Player
            // Settings; persistentDataPath builds its folder from it.
            get { return "DefaultCompany"; }
        }

        internal static string productName
        {
            get
            {
                // The entry assembly's name stands in for the product name, which Unity takes from
                // the Player Settings; with no entry assembly the name is "Game".
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? "Game" : entry.GetName().Name;
            }
        }

        /// <summary>
        /// The language of the current UI culture (English when it has no Unity counterpart).
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string code = culture.TwoLetterISOLanguageName;
                if (code == "zh")
                {
                    string cultureName = culture.Name;
                    bool traditional = cultureName.Contains("Hant") || cultureName.EndsWith("TW") || cultureName.EndsWith("HK") || cultureName.EndsWith("MO");
                    return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                if (code == "no" || code == "nn")
                {
                    return SystemLanguage.Norwegian;
                }
                if (code == "sr" || code == "hr" || code == "bs")
                {
                    return SystemLanguage.SerboCroatian;
                }
                int index = Array.IndexOf(languageCodes, code);
                // The index in languageCodes is the enum value, so "fr" at index 14 gives French.
                // Unity reports SystemLanguage.Unknown for a language it does not know, but here
                // any such culture comes out as English.
                return index < 0 ? SystemLanguage.English : (SystemLanguage)index;
            }
        }

        /// <summary>
        /// Reachable through the local network when the machine has a network up (or as StandIn.Internet says).
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachabilityOverride.HasValue)
                {
                    return reachabilityOverride.Value;
                }
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// STANDIN_DATA_PATH when set, else a folder under the user's local application data; created.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("STANDIN_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(local))
                    {
                        local = Path.GetTempPath();
                    }
                    path = Path.Combine(local, "unity3d", companyName, productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Raised for every Debug log line.
        /// </summary>
        public static event LogCallback logMessageReceived;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Engine.Exceptions.Add(e);
            }
        }

        /// <summary>
        /// Headless: the URL is logged and recorded in StandIn.OpenedUrls.
        /// </summary>
        public static void OpenURL(string url)
        {
            StandIn.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Sends OnApplicationQuit to every behaviour, once.
        /// </summary>
        public static void Quit()
        {
            if (quitRequested)
            {
                return;
            }
            quitRequested = true;
            // Unity's Quit closes the player, but here only OnApplicationQuit is sent. The process
            // keeps running, and every later call returns at once.
            Engine.Broadcast("OnApplicationQuit", null, false);
        }
    }

    /// <summary>
    /// The simulated display: 1080x1920 portrait.
    /// </summary>
    public static class Screen
    {
        private const int screenWidth = 1080;
        private const int screenHeight = 1920;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, screenWidth, screenHeight); }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    /// <summary>
    /// Values for Screen.sleepTimeout.
    /// </summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// Facts about the machine the player runs on.
    /// </summary>
    public static class SystemInfo
    {
        private static string uniqueIdentifier;

        /// <summary>
        /// A hex SHA-1 of the machine id (or machine and user name): the same on every run on this machine.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uniqueIdentifier == null)
                {
                    string seed = Environment.MachineName + "/" + Environment.UserName;
                    if (File.Exists("/etc/machine-id"))
                    {
                        seed = File.ReadAllText("/etc/machine-id").Trim();
                    }
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                    uniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return uniqueIdentifier;
            }
        }

        public static string deviceModel
        {
            get { return RuntimeInformation.OSArchitecture + " PC"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }
}
