using System;

namespace ZenvoTor.Advertisment
{
    /// <summary>
    /// One ad provider as VideoAdController drives it. GetName is read before the constructor
    /// runs, so it must not touch instance state.
    /// </summary>
    public interface IVideoAdvertise
    {
        string appID { get; set; }
        bool IsReadySkippable { get; }
        bool IsReadyUnskippable { get; }
        void Init();
        string GetName();
        void SetCurrentZone(string zoneName);
        void SetMaxBandwidthUsagePercentage(int maxPercentage);
        void RefreshAvailability(Action<bool> callback);
        void ShowVideoAdSkippable(Action<VideoAdResult, string> callback);
        void ShowVideoAdUnskippable(Action<VideoAdResult, string> callback);
    }
}
