// Stand-in for UnityEngine.Application: a player on an Android phone; its data folder is set by the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { Arabic = 1, English = 10, Persian = 43, German = 15, Turkish = 37, Unknown = 42 }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            internal set => dataPath = value;
        }

        public static string temporaryCachePath => persistentDataPath;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version { get; internal set; } = "1.0.0";
        public static string identifier { get; internal set; } = "com.example.boardgame";
        public static string productName => "BoardGame";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static event Action quitting;
        internal static bool QuitRequested;

        public static void Quit()
        {
            QuitRequested = true;
            quitting?.Invoke();
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
