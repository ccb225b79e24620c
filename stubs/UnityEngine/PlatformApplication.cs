// Stand-in for the Unity engine's Application, RuntimePlatform, NetworkReachability and SystemLanguage (UnityEngine), written for this project; not Unity's code.
using System;
using System.IO;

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
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6,
        Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13,
        French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20,
        Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    // The game runs as in the Unity editor in play mode.
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LowMemoryCallback lowMemory;

        static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        static string s_Identifier = "";

        public static bool isEditor { get { return true; } }
        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                    return RuntimePlatform.WindowsEditor;
                if (OperatingSystem.IsMacOS())
                    return RuntimePlatform.OSXEditor;
                return RuntimePlatform.LinuxEditor;
            }
        }

        // Empty unless the host sets it.
        public static string identifier { get { return s_Identifier; } set { s_Identifier = value ?? ""; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        // Set by the host or a test to take the game offline.
        public static NetworkReachability internetReachability { get { return s_Reachability; } set { s_Reachability = value; } }

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        // The folder beside the program, which holds Resources/ as a Unity project's Assets does.
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        // The folder the host set, else persistent/ under the current folder (PlayerLoopHost).
        public static string persistentDataPath { get { return PlayerLoopHost.PersistentDataPath; } }

        internal static bool quitRequested;

        // Marks the quit (the host may stop on it) and sends OnApplicationQuit once.
        public static void Quit()
        {
            if (quitRequested)
                return;
            quitRequested = true;
            PlayerLoopHost.Quit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void CallLogCallback(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
                return;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in Application.logMessageReceived: " + e);
            }
        }
    }
}
