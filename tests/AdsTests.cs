/*
 * Drives the rewarded-video mediation, native ads and video-event handlers against an in-process
 * game server whose ad settings each test edits before start-up. The constructor resets the
 * engine, clears the mediation's static state and points the client's hosts at the server, so each
 * test begins from a cold start, and Dispose stops the server again. Tests that need the mediation
 * call StartUp, which waits for it to initialize, and then read the outcome through AdsFlow or
 * through a raw callback. Ads.NoFill and the server's provider table steer which provider, if any,
 * has an ad to give.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using GameServer;
using Lorlevan;
using StandIn;
using UnityEngine;
using Xunit;
using ZenvoTor.Advertisment;
using ZenvoTor.Advertisment.CrossPromotion;

namespace Tests
{
    public class AdsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server, which
        /// Dispose stops.
        /// </summary>
        private readonly GameServerHost server = new GameServerHost();

        public AdsTests()
        {
            // After the engine reset, the loop below sets each writable static field of both
            // mediation types, public or not, back to its type's default (zero for value types,
            // null otherwise). VideoAdvertisersTypes is the one exception, so no provider list or
            // initialized state carries over from an earlier test.
            GameRecorder.ResetEngine();
            // The mediation is static, as in a player process that starts once.
            foreach (Type type in new[] { typeof(VideoAdController), typeof(CrossPromotionVideo) })
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && f.Name != "VideoAdvertisersTypes"))
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            // The port is read back from server.Port after Start(0), so the hosts point at
            // whatever port the server reports.
            server.Start(0);
            Host.PointHostsAt("127.0.0.1:" + server.Port);
        }

        public void Dispose() => server.Stop();

        /// <summary>
        /// Runs the mediation start-up and fails the test unless VideoAdController.Initialized
        /// turns true within 20 seconds. As the tests below do, server ad settings are edited
        /// before calling it.
        /// </summary>
        private void StartUp()
        {
            AdsFlow.StartUp();
            Assert.True(Host.RunUntil(() => VideoAdController.Initialized, 20f));
        }

        [Fact]
        public void SetUpKeepsTheServersEnabledProvidersInItsPriorityOrder()
        {
            // Each provider entry is a (priority, enabled) pair. Raising UnityAds to 5 puts it
            // ahead of the provider that plays first by default, while the disabled promotion
            // entry is left out of the order.
            server.State.Ads.Providers["UnityAds"] = (5, true);
            server.State.Ads.Providers["CrossPromotion"] = (1, false);

            StartUp();

            Assert.Equal(new[] { "UnityAds", "Lorlevan" }, AdsFlow.ProviderOrder());
        }

        [Fact]
        public void RewardedVideoCompletesThroughTheFirstReadyProviderWithTheSoundMutedWhileItPlays()
        {
            StartUp();

            // The tuple holds the result, the provider that played (null when none did) and the
            // listener volume read while the video ran.
            var (result, played, volumeDuring) = AdsFlow.ShowRewarded();

            Assert.Equal(VideoAdResult.Completed, result);
            Assert.Equal("Lorlevan", played);
            // The volume is 0 while the video plays and back at 1 once it has ended.
            Assert.Equal(0f, volumeDuring);
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void WithTheFirstProviderDisabledOnTheServerTheNextOnePlays()
        {
            // Turning off the provider that plays first by default leaves the next enabled one to
            // play the video.
            server.State.Ads.Providers["Lorlevan"] = (3, false);
            StartUp();

            var (result, played, volumeDuring) = AdsFlow.ShowRewarded();

            Assert.Equal(VideoAdResult.Completed, result);
            Assert.Equal("UnityAds", played);
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void WithNoAdToGiveTheCallerGetsUnavailable()
        {
            // Providers report no fill, and the promotion video is off on the server, so no source
            // of an ad remains.
            Ads.NoFill = true;
            server.State.Ads.PromotionVideo = false;
            StartUp();

            // Two shows in a row are checked, so a failed attempt must neither change the answer
            // to the next one nor leave the sound muted.
            Assert.Equal(VideoAdResult.Unavailable, AdsFlow.ShowRewarded().result);
            var (result, played, volumeDuring) = AdsFlow.ShowRewarded();

            Assert.Equal(VideoAdResult.Unavailable, result);
            Assert.Null(played);
            Assert.Equal(1f, AudioListener.volume);
        }

        /// <summary>
        /// Runs once through the skippable entry point and once through the unskippable one.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WhenTheFillGoesWhileTheCheckWaitsForTheOtherProviderTheCallerGetsUnavailable(bool skippable)
        {
            // Only one provider stays enabled. After start-up the hosts are pointed at port 1, so
            // the show's check for the other provider waits on that address instead of the test
            // server. NoFill is set while that wait is under way, and Unavailable must still reach
            // the caller within 30 seconds.
            server.State.Ads.Providers["Lorlevan"] = (3, false);
            StartUp();
            Host.PointHostsAt("127.0.0.1:1");

            VideoAdResult? result = null;
            // The log text passed to the callback is ignored, and result stays null until the
            // callback runs, which is what the wait polls.
            Action<VideoAdResult, string> callback = (r, log) => result = r;
            if (skippable) VideoAdController.ShowVideoAdSkippable(callback);
            else VideoAdController.ShowVideoAdUnskippable(callback);
            Ads.NoFill = true;

            Assert.True(Host.RunUntil(() => result != null, 30f));
            Assert.Equal(VideoAdResult.Unavailable, result);
        }

        [Fact]
        public void NativeAdLoadsItsTitleAndLinksAndReportsItsDisplay()
        {
            NativeResponse response = null;
            // The error handler rethrows any load error instead of dropping it.
            Singleton<LorlevanSDK>.Instance.CreateNative().SetPlacementId("1222").Build().GetObject(r => response = r, e => throw e);

            Assert.True(Host.RunUntil(() => response != null, 5f));
            // The title, redirect link and impression trackers are compared with the values held
            // in Ads, and Assert.Equal on Reported also checks their order.
            Assert.Equal(Ads.NativeTitle, response.AssetsDM.titel.Text);
            Assert.Equal(Ads.NativeUrl, response.GetRedirectUrl());
            response.OnNativeAdDisplay();
            Assert.Equal(Ads.NativeImptrackers, Ads.Reported);
            // A banner built for the same placement at the bottom position must come with a
            // non-null bannerObject.
            Assert.NotNull(Singleton<LorlevanSDK>.Instance.CreateBanner().SetPlacementId("1222").SetBannerPosition(BannerPosition.BOTTOM).Build().bannerObject);
        }

        [Fact]
        public void NativeAdsFromTheListenerAndTheMessageReportTheirDisplayAndClickToTheAd()
        {
            var responses = new List<NativeResponse>();
            // Only a success handler is given, and two responses are awaited, one for each
            // delivery path.
            Singleton<LorlevanSDK>.Instance.CreateNative().SetPlacementId("1222").Build().GetObject(responses.Add);

            Assert.True(Host.RunUntil(() => responses.Count == 2, 5f));
            foreach (NativeResponse response in responses)
            {
                // Reported is cleared before each response, so only that response's trackers are
                // compared: impressions first, then clicks.
                Ads.Reported.Clear();
                response.OnNativeAdDisplay();
                response.OnNativeAdClick();
                Assert.Equal(Ads.NativeImptrackers.Concat(Ads.NativeClicktrackers), Ads.Reported);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ANativeAdOrItsErrorWithNoHandlerIsOnlyLogged(bool noFill)
        {
            Ads.NoFill = noFill;
            // No handlers are passed, so a filled ad and a no-fill error must each be logged under
            // the builder's tag, with no exception text in the log.
            Singleton<LorlevanSDK>.Instance.CreateNative().SetPlacementId("1222").Build().GetObject();
            // Two frames run before the error log is read.
            Host.Frames(2);

            Assert.Contains(Host.Errors, e => e.Contains("Builder Native"));
            Assert.DoesNotContain(Host.Errors, e => e.Contains("Exception"));
        }

        /// <summary>
        /// Each case sends one message with the kind of argument its handler takes: none, an error
        /// text or a completion flag.
        /// </summary>
        [Theory]
        [InlineData("OnVideoReady", null)]
        [InlineData("OnPlayRequestCanceled", null)]
        [InlineData("OnError", "no ad available")]
        [InlineData("OnVideoDismiss", null)]
        [InlineData("OnCompleteVideo", true)]
        [InlineData("OnVideoClick", null)]
        public void AVideoEventWithNoHandlerIsOnlyLogged(string message, object value)
        {
            // SetVideoCallback is called without a handler, so each message arrives with nothing
            // to call.
            Singleton<LorlevanSDK>.Instance.CreateVideo().SetPlacementId("1222").SetVideoCallback().Build();

            // The message is sent by name to the scene object found as LorlevanMessage.
            GameObject.Find("LorlevanMessage").SendMessage(message, value);

            Assert.Contains(Host.Errors, e => e.Contains("Builder Video"));
        }
    }
}
