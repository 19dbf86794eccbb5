// The host's settings for the ad network stand-ins (Unity Ads, the Android ad SDK, the video player) and what the ad SDK reported.
using System.Collections.Generic;

namespace StandIn
{
    public static class Ads
    {
        /// <summary>The ad networks have no ad to give ("no fill").</summary>
        public static bool NoFill { get; set; }

        /// <summary>Simulated seconds that a video ad, or a video the player opens, lasts.</summary>
        public static float VideoSeconds { get; set; } = 15f;

        /// <summary>The native ad the Android ad SDK's network serves.</summary>
        public static string NativeTitle { get; set; } = "Native ad";
        public static string NativeUrl { get; set; } = "https://ads.example/landing";
        public static string[] NativeClicktrackers { get; set; } = { "https://ads.example/click" };
        public static string[] NativeImptrackers { get; set; } = { "https://ads.example/impression" };

        /// <summary>Tracker URLs the ad SDK reported: impressions on display, click trackers on click.</summary>
        public static readonly List<string> Reported = new List<string>();

        internal static void Reset()
        {
            NoFill = false;
            VideoSeconds = 15f;
            Reported.Clear();
            UnityEngine.Advertisements.Advertisement.Reset();
            UnityEngine.AudioListener.volume = 1f;
        }
    }
}
