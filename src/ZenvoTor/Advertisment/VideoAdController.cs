/*
 * Coordinates several video ad providers behind one static facade. Init posts to a config URL.
 * From the JSON reply it keeps the enabled provider entries, sorted by descending priority, and
 * constructs the matching provider types in that order. RefreshAvailability asks every provider at
 * once and ORs their answers. It finishes when all have replied or a realtime timeout fires,
 * whichever comes first. Callers waiting on the refresh queue in a multicast delegate. The show
 * methods refresh first and then play on the first ready provider. Public calls made before
 * initialization try Init again with the stored setting.
 */
using System;
using UnityEngine;
using ZenvoTor.AdProject.Helper;
using ZenvoTor.Advertisment.CrossPromotion;
using System.Linq;
using System.Runtime.Serialization;

namespace ZenvoTor.Advertisment
{
	public static class VideoAdController
	{
		public static bool Initialized { get; private set; }
		public static Action BeganVideoAd;
		public static Action<VideoAdResult, string> GlobalResultListener;
		public static Action<bool> GlobalAvailabilityListener;
		/// <summary>
		/// Set by GetConfigFromServer before Init's callback runs, so SetCurrentZone can read p and
		/// pName.
		/// </summary>
		static AdsConfig serverConf;
		/// <summary>
		/// OR of the provider replies in the current refresh; it is reset to false when each
		/// refresh starts.
		/// </summary>
		static bool Availabilityresult = false;
		private static InitSetting initSetting;
		private static bool IsInitializing;
		private static IVideoAdvertise[] VideoAdvertisers;
		/// <summary>
		/// Callers waiting for the current refresh; it is emptied when the result is delivered.
		/// </summary>
		static Action<bool> RefreshAvailabilityCallbackList;
		/// <summary>
		/// Hosts the timeout coroutine; it is created once in Init and kept across scene loads.
		/// </summary>
		static MonoBehaviour monoBehaviour;
		/// <summary>
		/// Identifies the running refresh, so replies left over from an earlier refresh can be told
		/// apart.
		/// </summary>
		static Coroutine TimeOutCoroutine;
		static float TimeoutAvailability;

		public static void SetCurrentZone (VideoAdZone zoneName)
		{
			if (!Initialized) {
				Adlogger.Log ("Not initialized. SetCurrentZone()");
				RetyForInit ();
				return;
			}

			// With probability p, a request for the zone named pName is swapped for a different
			// random zone. For example, with p = 0.25, Random.value <= 0.25 holds on about a
			// quarter of calls.
			if(!string.IsNullOrEmpty(serverConf.pName) && serverConf.p > 0 &&
				zoneName.ToString() == serverConf.pName && UnityEngine.Random.value <= serverConf.p)
			{
				VideoAdZone zone;
				var zones = Enum.GetValues(typeof(VideoAdZone));
				do
				{
					zone = (VideoAdZone)zones.GetValue(new System.Random().Next(zones.Length));
				}while (zone == zoneName);

				zoneName = zone;
			}

			// The comparison uses the zone after any swap; repeating that zone changes nothing and
			// starts no refresh.
			if (previousZoneName == zoneName.ToString ()) {
				return;
			}
			
			for (int i = 0; i < VideoAdvertisers.Length; i++) {
				VideoAdvertisers [i].SetCurrentZone (zoneName.ToString());
			}

			previousZoneName = zoneName.ToString ();

			// The refresh started by a zone change has no caller callback, so its result reaches
			// only GlobalAvailabilityListener.
			RefreshAvailability (null);
		}

		public static bool IsRefreshingAvailability { get; private set; }

		public static bool IsReadySkippable {
			get {
				// Both readiness properties report false while a refresh runs, even if a provider
				// was ready before it began.
				if (Initialized && !IsRefreshingAvailability) {
					return VideoAdvertisers.Any (q => q.IsReadySkippable);
				}
				return false;
			}
		}

		public static bool IsReadyUnskippable {
			get {
				if (Initialized && !IsRefreshingAvailability) {
					return VideoAdvertisers.Any (q => q.IsReadyUnskippable);
				}
				return false;
			}
		}

		public static void Init (InitSetting setting, Action<bool> OnInit)
		{
			// Repeated, overlapping or invalid calls return at once without calling OnInit.
			if (Initialized || IsInitializing || setting == null || !setting.IsValid()) {
				return;
			}
			IsInitializing = true;
			// Stored so RetyForInit can run Init again later with the same values.
			initSetting = setting;
			if (monoBehaviour == null) {
				monoBehaviour = new GameObject ("VideoAdController-Helper").AddComponent<VideoAdControllerHelper> ();
				GameObject.DontDestroyOnLoad (monoBehaviour);
			}
			// If the config is null or setup throws, Initialized stays false. IsInitializing is
			// still cleared so a later retry can start, and OnInit receives false.
			GetConfigFromServer (setting.confURL, setting.market, setting.version, (AdsConfig conf) => {
				if (conf != null) {
					try {
						TimeoutAvailability = conf.timeout;
						SortAdProviders (conf);
						Initialized = true;
						Adlogger.Log ("Initialized");
					} catch (Exception e) {
						Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
					}
				}
				IsInitializing = false;
				if (OnInit != null) {
					OnInit (Initialized);
				}
			});
		}

		private static void GetConfigFromServer (string configURL, string marketname, string version, Action<AdsConfig> onComplete)
		{
			// The body is form-encoded as storename=<market>&version=<version> in UTF-8. Any
			// status other than OK yields a null config.
			HttpWebRequestSender.Instance.SendPostRequest (new HttpPostRequestData (configURL, System.Text.Encoding.UTF8.GetBytes (string.Format ("storename={0}&version={1}", marketname, version)), (resp) => {
				if (resp.StatusCode == System.Net.HttpStatusCode.OK) {
					Adlogger.Log ("ConfigFrom Server: " + resp.Response);
					AdsConfig ads = JsonUtility.FromJson<AdsConfig> (resp.Response);
					serverConf = ads;
					onComplete (ads);
				} else {
					onComplete (null);
				}
			}, false, false, 3000));
		}

		private static void SortAdProviders (AdsConfig config)
		{
			// For example, entries {a, priority 1, enabled}, {b, 5, enabled} and {c, 9, disabled}
			// become [b, a]. That index decides provider order.
			config.ads = config.ads.Where (q => q.enable).OrderByDescending (q => q.priority).ToArray ();
			VideoAdvertisers = new IVideoAdvertise[config.ads.Length];

			for (int i = 0; i < VideoAdvertisersTypes.Length; i++) {
				// The object is created without running its constructor, so GetName can be read
				// first. The constructor runs only for types that the config lists, and names
				// match case-insensitively.
				var add = ((IVideoAdvertise)FormatterServices.GetUninitializedObject (VideoAdvertisersTypes [i]));
				var name = add.GetName ();
				if (!string.IsNullOrEmpty (name)) {
					name = name.ToLower ();
				}

				if (config.ads.Any (q => q.name.ToLower () == name)) {
					// The provider goes into the slot at its config index, which keeps the
					// priority order in VideoAdvertisers.
					int ind = Array.FindIndex (config.ads, q => q.name.ToLower () == name);
					VideoAdvertisers [ind] = add;
					add.GetType().GetConstructor(Type.EmptyTypes).Invoke(add, null);
				}
			}

			// A config entry with no matching type leaves a null slot, and those slots are removed
			// here.
			VideoAdvertisers = VideoAdvertisers.Where (q => q != null).ToArray ();
		}

		public static void RefreshAvailability (Action<bool> callback)
		{
			// Before initialization the caller gets false at once, and a retry of Init is
			// attempted.
			if (!Initialized) {
				Adlogger.LogError ("Not initialized. RefreshAvailability()");
				RetyForInit ();
				if (callback != null) {
					callback (false);
				}
				return;
			}

			if (callback != null) {
				// A call made during a refresh joins it and gets the same result instead of
				// starting another refresh.
				RefreshAvailabilityCallbackList += callback;
			}

			if (IsRefreshingAvailability) {
				return;
			}

			IsRefreshingAvailability = true;

			Availabilityresult = false;
			// Captured locally so each reply closure can check that it still belongs to this
			// refresh.
			Coroutine timeOut = TimeOutCoroutine = monoBehaviour.StartCoroutine (AvailabilityTimeOut ());
			// Shared by the reply closures, so the last reply delivers the result. For example,
			// three providers answering false, true, false deliver true after the third reply.
			// With no providers, only the timeout ends the refresh.
			int count = 0;
			for (int i = 0; i < VideoAdvertisers.Length; i++) {
				VideoAdvertisers [i].RefreshAvailability ((available) => {
					Adlogger.Log ("Availability " + available);
					// A reply that comes after its refresh ended leaves the next one alone.
					if (!IsRefreshingAvailability || TimeOutCoroutine != timeOut) {
						return;
					}
					Availabilityresult = Availabilityresult || available;
					if (++count == VideoAdvertisers.Length) {
						CallAvailabilityCallbacks (Availabilityresult);
					}
				});
			}
		}

		static System.Collections.IEnumerator AvailabilityTimeOut ()
		{
			// Realtime wait, so Time.timeScale does not affect it. The partial OR of the replies
			// so far is then delivered.
			yield return new WaitForSecondsRealtime (TimeoutAvailability);
			Adlogger.LogWarning ("AvailabilityTimeOut");
			CallAvailabilityCallbacks (Availabilityresult);
		}

		static void CallAvailabilityCallbacks (bool state)
		{
			// Stops the timeout when all replies arrive first. Clearing IsRefreshingAvailability
			// makes later replies to this refresh return early.
			if (TimeOutCoroutine != null) {
				monoBehaviour.StopCoroutine (TimeOutCoroutine);
			}
			IsRefreshingAvailability = false;
			Delegate[] delegates = null;
			if (RefreshAvailabilityCallbackList != null) {
				delegates = RefreshAvailabilityCallbackList.GetInvocationList ();
			}

			// Cleared before the callbacks run, so a callback that starts a new refresh registers
			// in a fresh list.
			RefreshAvailabilityCallbackList = null;
	
			if (delegates != null) {
				foreach (Action<bool> callback in delegates) {
					// Each callback is isolated, so one that throws does not stop the rest or the
					// global listeners.
					try {
						callback (state);
					} catch (Exception e) {
						Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
					}
				}
			}
			if (GlobalAvailabilityListener != null) {
				foreach (Action<bool> callback in GlobalAvailabilityListener.GetInvocationList()) {
					try {
						callback (state);
					} catch (Exception e) {
						Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
					}
				}
			}
		}
			
		private static string previousZoneName;
		/// <summary>
		/// Covers only the availability check before a show; it is cleared when that refresh ends,
		/// before a provider plays the ad.
		/// </summary>
		private static bool isShowingAd;

		public static void ShowVideoAdUnskippable (Action<VideoAdResult, string> callback)
		{
			if (!Initialized) {
				Adlogger.LogError ("Not initialized. ShowVideoAdUnskippable()");
				RetyForInit ();
				callback (VideoAdResult.Error, "Not initialized");
				return;
			}

			if (isShowingAd) {
				callback (VideoAdResult.Error, "An other ad is in progress");
				return;
			}

			isShowingAd = true;
			// The show waits for a fresh availability result; another show request during that
			// wait gets Error.
			RefreshAvailability((available)=> {
				isShowingAd = false;
				if (!available)
				{
					callback(VideoAdResult.Unavailable, null);
				}else
				{
					ShowUnskippableWithoutCheck(callback);
				}
			});
		}

		static void ShowUnskippableWithoutCheck (Action<VideoAdResult, string> callback)
		{
			for (int i = 0; i < VideoAdvertisers.Length; i++) {
				if (VideoAdvertisers [i].IsReadyUnskippable) {
					if (BeganVideoAd != null) {
						BeganVideoAd ();
					}
					VideoAdvertisers [i].ShowVideoAdUnskippable ((result, log) => {
						// After any outcome except Unavailable, a new refresh prepares
						// availability for the next ad.
						if(result != VideoAdResult.Unavailable)
						{
							RefreshAvailability(null);
						}
							
						try {
							// The caller's callback runs first and then each global result
							// listener, each guarded so that one throwing does not block the
							// others.
							callback (result, log);
						} catch (Exception e) {
							Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
						}
						if (GlobalResultListener != null) {
							foreach (Action<VideoAdResult, string> ca in GlobalResultListener.GetInvocationList()) {
								try {
									ca (result, log);
								} catch (Exception e) {
									Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
								}
							}
						}
					});
					// Only the first ready provider in priority order is used; if none is ready
					// the caller gets Unavailable.
					return;
				}
			}
			callback (VideoAdResult.Unavailable, null);
		}

		public static void ShowVideoAdSkippable (Action<VideoAdResult, string> callback)
		{
			if (!Initialized) {
				Adlogger.LogError ("Not initialized. ShowVideoAdSkippable()");
				RetyForInit ();
				callback (VideoAdResult.Error, "Not initialized");
				return;
			}

			if (isShowingAd) {
				callback (VideoAdResult.Error, "An other ad is in progress");
				return;
			}

			isShowingAd = true;
			RefreshAvailability((available)=> {
				isShowingAd = false;
				if (!available)
				{
					callback(VideoAdResult.Unavailable, null);
				}else
				{
					ShowSkippableWithoutCheck(callback);
				}
			});
		}

		/// <summary>
		/// Same flow as ShowUnskippableWithoutCheck, but it checks and plays the skippable variant.
		/// </summary>
		static void ShowSkippableWithoutCheck(Action<VideoAdResult, string> callback)
		{
			for (int i = 0; i < VideoAdvertisers.Length; i++) {
				if (VideoAdvertisers [i].IsReadySkippable) {
					if (BeganVideoAd != null) {
						BeganVideoAd ();
					}
					VideoAdvertisers [i].ShowVideoAdSkippable ((result, log) => {
						if(result != VideoAdResult.Unavailable)
						{
							RefreshAvailability(null);
						}

						try {
							callback (result, log);
						} catch (Exception e) {
							Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
						}
						if (GlobalResultListener != null) {
							foreach (Action<VideoAdResult, string> ca in GlobalResultListener.GetInvocationList()) {
								try {
									ca (result, log);
								} catch (Exception e) {
									Adlogger.LogError (e.Message + "\r\n" + e.StackTrace);
								}
							}
						}
					});
					return;
				}
			}
			callback (VideoAdResult.Unavailable, null);
		}

		static void RetyForInit ()
		{
			// Retries only with a stored valid setting whose RetryInit is true. Init ignores calls
			// while a request is already running, so repeated retries do not stack.
			if (initSetting != null && initSetting.RetryInit && initSetting.IsValid ()) {
				Init (initSetting, null);
			}
		}

		/// <summary>
		/// Candidate provider classes. Each needs a parameterless constructor and must implement
		/// IVideoAdvertise. The config, not this order, decides priority.
		/// </summary>
		private static Type[] VideoAdvertisersTypes = new Type[] {
			typeof(UnityAdsIntegration),
			typeof(CrossPromotionsIntegration),
			typeof(LorlevanIntegration)
		};
	}

	[Serializable]
	public class AdsConfig
	{
		public AdsServiceData[] ads;
		/// <summary>
		/// Probability compared with UnityEngine.Random.value in SetCurrentZone.
		/// </summary>
		public float p;
		public string pName;
		/// <summary>
		/// Seconds an availability refresh waits before it delivers a partial result.
		/// </summary>
		public float timeout = 10;
	}

	[Serializable]
	public class AdsServiceData
	{
		public string name;
		public int priority;
		public bool enable;
	}

	public class InitSetting
	{
		public string confURL;
		public string market;
		public string version;
		public bool IsValid()
		{
			return !string.IsNullOrEmpty(confURL) && !string.IsNullOrEmpty(market) && !string.IsNullOrEmpty(version);
		}

		/// <summary>
		/// When true, calls made before initialization run Init again with this setting.
		/// </summary>
		public bool RetryInit = true;
	}
}
