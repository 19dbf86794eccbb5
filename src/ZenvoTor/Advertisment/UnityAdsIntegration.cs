/*
 * Wraps Unity Ads behind IVideoAdvertise. The constructor runs Init first, which sets the
 * placement, app ID and zone map. It then initialises Advertisement with that app ID. Readiness
 * checks and both show modes use the one current placement. GenerateShowOptions converts Unity's
 * ShowResult into a VideoAdResult for the caller.
 */
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace ZenvoTor.Advertisment
{
    public class UnityAdsIntegration : IVideoAdvertise
    {
        string IVideoAdvertise.appID { get; set; }

        private string currentPlacementId;
        private Dictionary<string, string> ZoneNameToPlacementName;

        public UnityAdsIntegration()
        {
            ((IVideoAdvertise)this).Init();
            // Must follow Init, because Init is what assigns appID.
            Advertisement.Initialize(((IVideoAdvertise)this).appID);
        }

        void IVideoAdvertise.SetCurrentZone(string zoneName)
        {
            // Only "Default" is mapped, so any other zone name leaves the current placement as it
            // was.
            if (ZoneNameToPlacementName != null && ZoneNameToPlacementName.ContainsKey(zoneName))
            {
                currentPlacementId = ZoneNameToPlacementName[zoneName];
            }
        }

        void IVideoAdvertise.RefreshAvailability(System.Action<bool> callback)
        {
            // Reports readiness synchronously from the SDK's current state.
            callback(Advertisement.IsReady(currentPlacementId));
        }

        bool IVideoAdvertise.IsReadySkippable
        {
            get
            {
                return Advertisement.IsReady(currentPlacementId);
            }
        }
        bool IVideoAdvertise.IsReadyUnskippable
        {
            get
            {
                return Advertisement.IsReady(currentPlacementId);
            }
        }
        void IVideoAdvertise.ShowVideoAdUnskippable(System.Action<VideoAdResult, string> callback)
        {
            // Identical to the skippable call; the SDK gets the same placement and options.
            Advertisement.Show(currentPlacementId, GenerateShowOptions(callback));
        }
        void IVideoAdvertise.ShowVideoAdSkippable(System.Action<VideoAdResult, string> callback)
        {
            Advertisement.Show(currentPlacementId, GenerateShowOptions(callback));
        }

        string IVideoAdvertise.GetName()
        {
            return "UnityAds";
        }

        void IVideoAdvertise.SetMaxBandwidthUsagePercentage(int maxPercentage)
        {
        }

        private ShowOptions GenerateShowOptions(System.Action<VideoAdResult, string> callback)
        {
            ShowOptions res = new ShowOptions();
            res.resultCallback = result =>
            {
                // Skipped maps to Skipped, Finished to Completed and Failed to Error, each with an
                // empty message. Any other value invokes no callback.
                switch (result)
                {
                    case ShowResult.Skipped:
                        callback(VideoAdResult.Skipped, string.Empty);
                        break;
                    case ShowResult.Finished:
                        callback(VideoAdResult.Completed, string.Empty);
                        break;
                    case ShowResult.Failed:
                        callback(VideoAdResult.Error, string.Empty);
                        break;
                    default:
                        break;
                }
            };
            return res;
        }

        void IVideoAdvertise.Init()
        {
            currentPlacementId = "rewardedVideo";
            ((IVideoAdvertise)this).appID = "YOUR_UNITY_ADS_GAME_ID";
            ZoneNameToPlacementName = new Dictionary<string, string>() { { "Default", "rewardedVideo" } };
        }
    }
}
