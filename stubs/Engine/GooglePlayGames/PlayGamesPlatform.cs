// Stand-in for the Google Play Games plugin's sign-in: the device's account is named by a host setting, and its id token names that account.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool RequestsIdToken;

        public class Builder
        {
            private readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder RequestIdToken()
            {
                config.RequestsIdToken = true;
                return this;
            }

            public Builder AddOauthScope(string scope) => this;

            public PlayGamesClientConfiguration Build() => config;
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The Google account signed in on the device; null when there is none.</summary>
        internal static string Account = "player@example.com";

        private static BasicApi.PlayGamesClientConfiguration configuration;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) => configuration = config;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut() => ((PlayGamesLocalUser)localUser).idToken = null;

        internal static bool WantsIdToken => configuration != null && configuration.RequestsIdToken;
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        internal string idToken;

        public void Authenticate(Action<bool> callback)
        {
            string account = PlayGamesPlatform.Account;
            idToken = account == null ? null : PlayGamesPlatform.WantsIdToken ? Token(account) : "";
            callback(account != null);
        }

        public string GetIdToken() => string.IsNullOrEmpty(idToken) ? null : idToken;

        /// <summary>An unsigned JWT whose subject is the account, so one account always gives the same token.</summary>
        private static string Token(string account)
        {
            string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            return Part("{\"alg\":\"none\"}") + "." + Part("{\"iss\":\"accounts.google.com\",\"sub\":\"" + account + "\",\"email\":\"" + account + "\"}") + ".";
        }
    }
}
