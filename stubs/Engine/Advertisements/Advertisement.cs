// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements, the legacy API): a placement is ready once the SDK is initialized and the network has fill; a shown ad plays for StandIn.Ads.VideoSeconds and finishes.
using System;
using System.Collections;
using StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static string gameId;
        private static bool showing;

        public static bool isShowing => showing;

        public static void Initialize(string id)
        {
            gameId = id;
        }

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(gameId) && !string.IsNullOrEmpty(placementId) && !showing && !Ads.NoFill;

        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId))
            {
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            showing = true;
            Runtime.StartCoroutine(null, Play(options));
        }

        private static IEnumerator Play(ShowOptions options)
        {
            yield return new WaitForSecondsRealtime(Ads.VideoSeconds);
            showing = false;
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset()
        {
            gameId = null;
            showing = false;
        }
    }
}
