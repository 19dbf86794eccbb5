// Stand-in for the Metrix attribution SDK: it keeps the configuration it was started with and logs the native callbacks.
using UnityEngine;

namespace MetrixSDK
{
    public enum MetrixLogLevel { Verbose, Debug, Info, Warn, Error, Assert }

    public class MetrixConfig
    {
        internal readonly string AppId;
        internal string Store;
        internal bool Logging;
        internal MetrixLogLevel LogLevel;

        public MetrixConfig(string appId)
        {
            AppId = appId;
        }

        public void SetStore(string store) => Store = store;
        public void EnableLogging(bool enabled) => Logging = enabled;
        public void SetLogLevel(MetrixLogLevel level) => LogLevel = level;
    }

    public static class Metrix
    {
        internal static MetrixConfig Config;

        public static void OnCreate(MetrixConfig config)
        {
            Config = config;
            Debug.Log("Metrix: created for " + config.AppId + " in store " + config.Store);
        }

        public static void OnDeferredDeeplink(string uri) => Debug.Log("Metrix: deferred deeplink " + uri);
        public static void OnSessionIdListener(string sessionId) => Debug.Log("Metrix: session " + sessionId);
        public static void OnReceiveUserIdListener(string userId) => Debug.Log("Metrix: user " + userId);
    }
}
