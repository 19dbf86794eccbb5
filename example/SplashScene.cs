using System;
using System.Linq;
using StandIn;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The "Splash" scene: the splash canvas (kept by SplashScript until the menu ends it) with the
    /// message box spawn point, and the start-up objects: sign-in, Firebase, the push token, ads and Metrix.
    /// </summary>
    public static class SplashScene
    {
        public static void Build()
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<SplashScript>();
            new GameObject("MessageBoxSpawnHere").transform.SetParent(canvas.transform, false);

            var startUp = new GameObject("StartUp");
            startUp.AddComponent<SplashController>();
            startUp.AddComponent<LoginInitializer>();
            startUp.AddComponent<FirebaseInitializer>();
            startUp.AddComponent<PushTokenSender>();
            startUp.AddComponent<AdInitializer>();
            startUp.AddComponent<MetrixInitializer>();
            startUp.AddComponent<MetrixMessageHandler>();
            OnlineMenu.BuildSplash();
        }

        /// <summary>
        /// GAME_SERVER ("127.0.0.1:PORT") is where the server's and the fixed hosts go;
        /// GOOGLE_ACCOUNT names the device's account ("none" for no account).
        /// </summary>
        public static void ApplyEnvironment()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(server)) Host.PointHostsAt(server);
            string account = Environment.GetEnvironmentVariable("GOOGLE_ACCOUNT");
            if (!string.IsNullOrEmpty(account)) Host.GoogleAccount = account == "none" ? null : account;
        }

        /// <summary>
        /// Starts as the player does and prints what start-up ended with once the splash has
        /// faded, taps Ok on a message box that is up, and prints Metrix's and analytics' logs.
        /// </summary>
        public static void Run()
        {
            ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<SplashScript>() == null, 10f);
            Console.WriteLine("Scene: " + Host.ActiveScene);
            Console.WriteLine("Signed in: " + UserLoginManager.Instance.IsLogin);
            if (UserLoginManager.Instance.IsLogin)
                UserController.Instance.LoadData().Done((success, user) => Console.WriteLine("User: " + user.name + " (id " + user.id + ", " + user.coin + " coins)"));
            Host.Frames(2);
            foreach (string text in Host.Texts()) Console.WriteLine("Shows: " + text);
            var box = UnityEngine.Object.FindObjectOfType<MessageBox>();
            if (box != null)
            {
                Host.Tap(box.OkButton);
                Host.Frames(2);
                Console.WriteLine("After Ok: " + (UnityEngine.Object.FindObjectOfType<MessageBox>() == null ? "the box is closed" : "the box is still up"));
            }
            foreach (string line in Host.Logs.Where(l => l.StartsWith("Metrix") || l.StartsWith("Firebase"))) Console.WriteLine("Log: " + line);
        }
    }
}
