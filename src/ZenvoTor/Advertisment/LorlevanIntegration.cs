/*
 * Wraps the Lorlevan SDK video behind IVideoAdvertise. Each show call stores the caller's
 * callback, builds a new SDK video for the current placement and plays it. The SDK's completion,
 * error, dismiss and cancel handlers all report through LastCallback. The isReturn flag lets only
 * the first of them report per show, and each reporting path resets AudioListener.volume and
 * Time.timeScale to 1.
 */
using ZenvoTor.AdProject.Helper;
using ZenvoTor.Advertisment;
using System.Collections.Generic;
using Lorlevan;
using System;
using UnityEngine;

namespace ZenvoTor.Advertisment
{
    /// <summary>
    /// Lorlevan network behind IVideoAdvertise; after any SDK error, availability is reported false
    /// until ReAvailableTime seconds have passed.
    /// </summary>
    public class LorlevanIntegration : IVideoAdvertise
    {
        Dictionary<string, BuilderVideo> AdIds = new Dictionary<string, BuilderVideo>();
        /// <summary>
        /// Cooldown after an SDK error, in seconds: three minutes.
        /// </summary>
        private float ReAvailableTime = 3 * 60;
        string IVideoAdvertise.appID { get; set; }
        private string CurrentZoneID;
        /// <summary>
        /// While this map is null, SetCurrentZone leaves CurrentZoneID unchanged.
        /// </summary>
        private Dictionary<string, string> ZoneNameToZoneID;
        private bool preloadVideos;
        /// <summary>
        /// The Time.time of the last SDK error; 0 means no error yet.
        /// </summary>
        private float PreviuosUnavaliableTime;
        private bool isReturn, CompleteView;

        public LorlevanIntegration()
        {
            // Sets the default placement and enables preloading.
            Init();
        }
        void IVideoAdvertise.SetCurrentZone(string zoneName)
        {
            if (ZoneNameToZoneID != null && ZoneNameToZoneID.ContainsKey(zoneName))
            {
                CurrentZoneID = ZoneNameToZoneID[zoneName];
            }
        }

        void IVideoAdvertise.RefreshAvailability(System.Action<bool> callback)
        {
            // Answers at once from the cooldown check; the SDK itself is not queried.
            callback(((IVideoAdvertise)this).IsReadySkippable);
        }

        bool IVideoAdvertise.IsReadySkippable
        {
            get
            {
                // Example: an error at Time.time 100 makes this false until Time.time passes 280.
                // Time.time is scaled time, so a timeScale of 0 holds the cooldown.
                return !(PreviuosUnavaliableTime > 0) || PreviuosUnavaliableTime + this.ReAvailableTime < Time.time;
            }
        }
        bool IVideoAdvertise.IsReadyUnskippable
        {
            get
            {
                return ((IVideoAdvertise)this).IsReadySkippable;
            }
        }
        void IVideoAdvertise.ShowVideoAdUnskippable(System.Action<VideoAdResult, string> callback)
        {
            ((IVideoAdvertise)this).ShowVideoAdSkippable(callback);
        }
        void IVideoAdvertise.ShowVideoAdSkippable(System.Action<VideoAdResult, string> callback)
        {
            LastCallback = callback;
            // Reset for each show, so the new video can report exactly once.
            isReturn = false;
            Adlogger.Log("UnityLorlevan Start");
            video = Singleton<LorlevanSDK>.Instance.CreateVideo()
                .SetPlacementId(CurrentZoneID)
                .SetPreloadDisabled(!preloadVideos)
                .SetVideoCallback(((bool isCompleteView) =>
                {
                    Adlogger.Log("UnityLorlevan onComplete " + isCompleteView);
                    // A later handler for the same show finds isReturn set and does nothing.
                    if (!isReturn)
                    {
                        AudioListener.volume = 1;
                        Time.timeScale = 1;
                        isReturn = true;
                        if (isCompleteView)
                        {
                            LastCallback(VideoAdResult.Completed, null);
                        }
                        else
                        {
                            LastCallback(VideoAdResult.Skipped, null);
                        }
                    }
                }),
                ((System.Exception ex) =>
                {
                    Adlogger.Log("UnityLorlevan Exception");
                    Adlogger.LogError(ex.Message);
                    // Recorded on every error, even one arriving after a result was already
                    // reported.
                    PreviuosUnavaliableTime = Time.time;
                    // Case-insensitive: a message containing "available" reports Unavailable with
                    // no text, and any other message reports Error with the message.
                    if (ex.Message.ToLower().Contains("available"))
                    {
                        if (!isReturn)
                        {
                            AudioListener.volume = 1;
                            Time.timeScale = 1;
                            isReturn = true;
                            LastCallback(VideoAdResult.Unavailable, null);
                        }
                    }
                    else
                    {
                        if (!isReturn)
                        {
                            AudioListener.volume = 1;
                            Time.timeScale = 1;
                            isReturn = true;
                            LastCallback(VideoAdResult.Error, ex.Message);
                        }
                    }
                }),
                (() =>
                {
                    // Readiness is only logged and reports no result.
                    Adlogger.Log("UnityLorlevan OnReady");
                }),
                (() =>
                {
                    // A dismiss before completion counts as Skipped.
                    Adlogger.Log("UnityLorlevan Dismiss");
                    if (!isReturn)
                    {
                        AudioListener.volume = 1;
                        Time.timeScale = 1;
                        isReturn = true;
                        LastCallback(VideoAdResult.Skipped, null);
                    }
                }),
                (() =>
                 {
                     Adlogger.Log("UnityLorlevan playCancel");
                     if (!isReturn)
                     {
                         AudioListener.volume = 1;
                         Time.timeScale = 1;
                         isReturn = true;
                         LastCallback(VideoAdResult.Skipped, null);
                     }
                 })).Build();
            video.Play();
        }

        string IVideoAdvertise.GetName()
        {
            return "Lorlevan";
        }

        void IVideoAdvertise.SetMaxBandwidthUsagePercentage(int maxPercentage)
        {
        }
        Lorlevan.Video video;
        Action<VideoAdResult, string> LastCallback;
        /// <summary>
        /// Public, so calling it again resets the placement to its default and turns preloading
        /// back on.
        /// </summary>
        public void Init()
        {
            CurrentZoneID = "1222";
            preloadVideos = true;
        }
    }
}
