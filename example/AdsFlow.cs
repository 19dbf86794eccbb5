using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using ZenvoTor.Advertisment;

namespace Example
{
    /// <summary>
    /// Rewarded video ads: start-up to MainMenu, the ad set-up from the server's configuration,
    /// then a rewarded video; after that the ad networks have no fill, and two more are asked for.
    /// Needs the server stand-in at GAME_SERVER.
    /// </summary>
    public static class AdsFlow
    {
        /// <summary>
        /// The Splash scene's ad set-up on its own, for a test that starts no scene.
        /// </summary>
        public static void StartUp()
        {
            new GameObject("AdInitializer").AddComponent<AdInitializer>();
        }

        /// <summary>The providers as the controller holds them, first asked first.</summary>
        public static string[] ProviderOrder()
        {
            var providers = (IVideoAdvertise[])typeof(VideoAdController).GetField("VideoAdvertisers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return providers.Select(p => p.GetName()).ToArray();
        }

        /// <summary>
        /// Shows a rewarded video and runs frames until its result; tells which provider played it
        /// (as seen on its SDK) and the lowest volume while it played.
        /// </summary>
        public static (VideoAdResult? result, string played, float volumeDuring) ShowRewarded()
        {
            VideoAdResult? result = null;
            string played = null;
            float volumeDuring = AudioListener.volume;
            int logs = Host.Logs.Count;
            VideoAdController.ShowVideoAdSkippable((r, log) => result = r);
            Host.RunUntil(() =>
            {
                volumeDuring = Math.Min(volumeDuring, AudioListener.volume);
                if (UnityEngine.Advertisements.Advertisement.isShowing) played = "UnityAds";
                if (GameObject.Find("CrossPromotionVideo") != null) played = "CrossPromotion";
                if (Host.Logs.Skip(logs).Any(l => l.Contains("UnityLorlevan Start"))) played = "Lorlevan";
                return result != null;
            }, 60f);
            return (result, played, volumeDuring);
        }

        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu" && VideoAdController.Initialized, 60f);
            Console.WriteLine("Scene: " + Host.ActiveScene + ", ads initialized: " + VideoAdController.Initialized);
            if (!VideoAdController.Initialized) return;
            Console.WriteLine("Provider order: " + string.Join(", ", ProviderOrder()));
            Show("Rewarded video");
            Ads.NoFill = true;
            Show("No fill at the ad networks");
            Show("Again with no fill");
        }

        private static void Show(string title)
        {
            var (result, played, volumeDuring) = ShowRewarded();
            Console.WriteLine(title + ": " + result + " by " + (played ?? "none") + ", volume while it played " + volumeDuring + ", after " + AudioListener.volume);
        }
    }
}
