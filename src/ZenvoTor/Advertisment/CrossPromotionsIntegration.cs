/*
 * Adapts the static CrossPromotionVideo API to IVideoAdvertise. The constructor initializes that
 * API. Each availability refresh caches its outcome in IsAvailable, and both readiness properties
 * report that one flag. The two show methods map CrossPromotionVideo results one to one onto
 * VideoAdResult with a null log. They differ only in the boolean passed to ShowVideoAd. Zone,
 * bandwidth and Init calls do nothing.
 */
using System;
using ZenvoTor.Advertisment.CrossPromotion;
using ZenvoTor.AdProject.Helper;
using UnityEngine.Advertisements;

namespace ZenvoTor.Advertisment
{
	public class CrossPromotionsIntegration : IVideoAdvertise
	{
		/// <summary>
		/// Written only by the RefreshAvailability callback, so it is false until the first refresh
		/// reports Available.
		/// </summary>
		private bool IsAvailable;

		public CrossPromotionsIntegration ()
		{
			CrossPromotionVideo.Initialize ();
		}

		#region IVideoAdvertise implementation

		void IVideoAdvertise.SetCurrentZone (string zoneName)
		{

		}

		string IVideoAdvertise.appID {
			get;
			set;
		}

		void IVideoAdvertise.RefreshAvailability (Action<bool> callback)
		{
			// Any result other than Available counts as unavailable, and the flag is updated
			// before the caller is told.
			CrossPromotionVideo.RefreshAvailability ((result)=>{
				if (result == CrossPromotionVideo.AvailabilityResult.Available){
					IsAvailable = true;
					callback(true);
				}else
				{
					IsAvailable = false;
					callback(false);
				}
			});
		}

		bool IVideoAdvertise.IsReadySkippable {
			get {
				return IsAvailable;
			}
		}

		bool IVideoAdvertise.IsReadyUnskippable {
			get {
				return IsAvailable;
			}
		}

		void IVideoAdvertise.ShowVideoAdUnskippable (Action<VideoAdResult, string> callback)
		{
			CrossPromotionVideo.ShowVideoAd ((result)=>{
				switch (result) {
				case CrossPromotionVideo.ShowVideoResult.Completed:
					callback (VideoAdResult.Completed, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.Unavailable:
					callback (VideoAdResult.Unavailable, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.Skipped:
					callback (VideoAdResult.Skipped, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.NoInternet:
					callback (VideoAdResult.NoInternet, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.Error:
					callback (VideoAdResult.Error, null);
					break;
				}
			}, false);
		}

		void IVideoAdvertise.ShowVideoAdSkippable (Action<VideoAdResult, string> callback)
		{
			// The mapping is the same as in the unskippable show; only the final argument to
			// ShowVideoAd is true here instead of false.
			CrossPromotionVideo.ShowVideoAd ((result) => {
				switch (result) {
				case CrossPromotionVideo.ShowVideoResult.Completed:
					callback (VideoAdResult.Completed, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.Unavailable:
					callback (VideoAdResult.Unavailable, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.Skipped:
					callback (VideoAdResult.Skipped, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.NoInternet:
					callback (VideoAdResult.NoInternet, null);
					break;
				case CrossPromotionVideo.ShowVideoResult.Error:
					callback (VideoAdResult.Error, null);
					break;
				}
			}, true);
		}

		string IVideoAdvertise.GetName ()
		{
			return "CrossPromotion";
		}

		#endregion

		#region IVideoAdvertise implementation

		void IVideoAdvertise.SetMaxBandwidthUsagePercentage (int maxPercentage)
		{

		}

		void IVideoAdvertise.Init ()
		{

		}

		#endregion
	}
}
