// Stand-in for UnityEngine.Application: a player on an Android phone; its data folder is set by the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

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

        /// <summary>
        /// Unity keeps a separate cache folder.
        /// </summary>
        public static string temporaryCachePath => persistentDataPath;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version { get; internal set; } = "1.0.0";
        public static string identifier { get; internal set; } = "com.example.boardgame";
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Never raised here; Unity raises it on quit.
        /// </summary>
        public static event Action quitting;

        /// <summary>
        /// Only logs; Unity opens the link.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}
