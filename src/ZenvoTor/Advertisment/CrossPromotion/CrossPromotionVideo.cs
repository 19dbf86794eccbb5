/*
 * Fetches a promotion description from the game server, downloads its video to one fixed file, and
 * later plays that file on a throwaway object that carries a media player and an ad display.
 * Initialize must run first so the request has a URL. ShowVideoAd depends on the static promotion
 * and videoFile that the last RefreshAvailability left behind. The outcome of a show comes from
 * the player's event listener.
 */
using System;
using System.IO;
using System.Net;
using RenderHeads.Media.AVProVideo;
using UnityEngine;

namespace ZenvoTor.Advertisment.CrossPromotion
{
    /// <summary>
    /// The game's own promotion video: the server names it, RefreshAvailability downloads it and
    /// ShowVideoAd plays it full screen through AdDisplay; a tap on the video opens its link.
    /// </summary>
    public static class CrossPromotionVideo
    {
        public enum AvailabilityResult { Available, Unavailable, NoInternet }

        public enum ShowVideoResult { Completed, Unavailable, Skipped, NoInternet, Error }

        [Serializable]
        private class Promotion
        {
            public string video;
            public string link;
        }

        private static string promotionURL;
        private static Promotion promotion;
        private static string videoFile;

        public static void Initialize()
        {
            promotionURL = Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL() + "Users/crossPromotion";
        }

        public static void RefreshAvailability(Action<AvailabilityResult> callback)
        {
            HttpWebRequestSender.Instance.DownloadText(promotionURL, (text, status) =>
            {
                // Any status other than OK drops the promotion and is reported below as
                // NoInternet; an OK reply that names no video counts as Unavailable.
                promotion = status == HttpStatusCode.OK ? JsonUtility.FromJson<Promotion>(text) : null;
                if (promotion == null || string.IsNullOrEmpty(promotion.video))
                {
                    videoFile = null;
                    callback(status == HttpStatusCode.OK ? AvailabilityResult.Unavailable : AvailabilityResult.NoInternet);
                    return;
                }
                HttpWebRequestSender.Instance.DownloadFile(promotion.video, (bytes, fileStatus) =>
                {
                    if (fileStatus != HttpStatusCode.OK)
                    {
                        videoFile = null;
                        callback(AvailabilityResult.NoInternet);
                        return;
                    }
                    // Every successful refresh overwrites this same file, so only the latest video
                    // is kept on disk.
                    videoFile = Path.Combine(Application.persistentDataPath, "CrossPromotion.mp4");
                    File.WriteAllBytes(videoFile, bytes);
                    callback(AvailabilityResult.Available);
                });
            });
        }

        public static void ShowVideoAd(Action<ShowVideoResult> callback, bool skippable)
        {
            // videoFile is set only after a refresh has written a video, so without one nothing is
            // created and Unavailable is reported at once.
            if (videoFile == null)
            {
                callback(ShowVideoResult.Unavailable);
                return;
            }
            var go = new GameObject("CrossPromotionVideo");
            var player = go.AddComponent<MediaPlayer>();
            var display = go.AddComponent<AdDisplay>();
            display._mediaPlayer = player;
            display.CloseButtonState = skippable;
            display.ClickButtonState = !string.IsNullOrEmpty(promotion.link);
            // The link is copied to a local so the click handler keeps this one even if a later
            // refresh replaces promotion.
            string link = promotion.link;
            display.OnClick = () => Application.OpenURL(link);
            // Set when playback reaches its end; the Closing handler reads it to tell a full view
            // from an early close.
            bool finished = false;
            player.Events.AddListener((mp, type, error) =>
            {
                switch (type)
                {
                    case MediaPlayerEvent.EventType.FinishedPlaying:
                        finished = true;
                        // Closing the video raises Closing, which does the cleanup and reports
                        // Completed because finished is now true.
                        mp.CloseVideo();
                        break;
                    case MediaPlayerEvent.EventType.Closing:
                        UnityEngine.Object.Destroy(go);
                        // Cleanup and the result both happen here for any close; a close that
                        // comes before FinishedPlaying reports Skipped.
                        callback(finished ? ShowVideoResult.Completed : ShowVideoResult.Skipped);
                        break;
                    case MediaPlayerEvent.EventType.Error:
                        UnityEngine.Object.Destroy(go);
                        callback(ShowVideoResult.Error);
                        break;
                }
            });
            // The listener is added before opening so no event raised while the file opens, such
            // as a load error, is missed; autoplay starts playback as soon as the file is open.
            player.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, videoFile, true);
        }
    }
}
