// Stand-in for the Metrix attribution SDK: it logs its start with the app and store it was given, and the native callbacks.
using UnityEngine;

namespace MetrixSDK
{
    public enum MetrixLogLevel { Info }

    public class MetrixConfig
    {
        internal readonly string AppId;
        internal string Store;

        public MetrixConfig(string appId)
        {
            AppId = appId;
        }

        public void SetStore(string store) => Store = store;
        public void EnableLogging(bool enabled) { }
        public void SetLogLevel(MetrixLogLevel level) { }
    }

    public static class Metrix
    {
        public static void OnCreate(MetrixConfig config)
        {
            Debug.Log("Metrix: created for " + config.AppId + " in store " + config.Store);
        }

        public static void OnDeferredDeeplink(string uri) => Debug.Log("Metrix: deferred deeplink " + uri);
        public static void OnSessionIdListener(string sessionId) => Debug.Log("Metrix: session " + sessionId);
        public static void OnReceiveUserIdListener(string userId) => Debug.Log("Metrix: user " + userId);
    }
}
