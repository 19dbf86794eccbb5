// Stand-in for Firebase Cloud Messaging: the device has one push token, which reaches each handler a second after it subscribes, as when it comes back from the messaging service.
using System;
using System.Collections;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }

        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }
    }

    public static class FirebaseMessaging
    {
        /// <summary>
        /// A new random token for each process run, unlike a real FCM registration token, which
        /// lasts across app launches until the service replaces it.
        /// </summary>
        internal static readonly string DeviceToken = "fcm-" + Guid.NewGuid().ToString("N");
        private static EventHandler<TokenReceivedEventArgs> tokenReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                var go = new GameObject("FirebaseMessaging") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                go.AddComponent<Delivery>().StartCoroutine(Deliver(value, go));
            }
            remove => tokenReceived -= value;
        }

        private static IEnumerator Deliver(EventHandler<TokenReceivedEventArgs> handler, GameObject go)
        {
            yield return new WaitForSecondsRealtime(1f);
            UnityEngine.Object.Destroy(go);
            if (tokenReceived != null && Array.IndexOf(tokenReceived.GetInvocationList(), handler) >= 0)
                handler(null, new TokenReceivedEventArgs(DeviceToken));
        }

        private class Delivery : MonoBehaviour { }
    }
}
