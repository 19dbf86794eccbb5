/*
 * Configures a video ad through a Java builder and dispatches its events to Unity-side handlers.
 * Setters forward each option to the Java builder and keep the object it returns. SetVideoCallback
 * hands the handlers to Java inside an OnVideoCallback and also stores them in static fields.
 * Because those fields are static, the BuilderVideo component that LorlevanSDK adds to
 * "LorlevanMessage" can run handlers set on a builder made with new, and all video builders share
 * one set, so the last SetVideoCallback wins. Build returns the Video created in the constructor,
 * now holding the Java video object.
 */
using System;
using UnityEngine;

namespace Lorlevan
{
    public class BuilderVideo : MonoBehaviour
    {
        private AndroidJavaObject videoBuilder;

        private Video video;
        public delegate void OnVideoReadyDelegate();
        private static OnVideoReadyDelegate _onVideoReadyCallback;
        public delegate void OnVideoErrorCallbackDelegate(Exception ex);
        private static OnVideoErrorCallbackDelegate _onVideoErrorCallback;
        public delegate void OnVideoClickCallbackDelegate();
        private static OnVideoClickCallbackDelegate _onVideoClickCallback;
        public delegate void OnVideoDismissDelegate();
        private static OnVideoDismissDelegate _onVideoDismissCallback;
        public delegate void OnVideoCompleteDelegate(bool onCompeleted);
        private static OnVideoCompleteDelegate _onVideoCompleteCallback;
        public delegate void OnPalyRequestCanceledDelegate();
        private static OnPalyRequestCanceledDelegate _onPlayRequestCanceledCallback;
        public BuilderVideo(AndroidJavaObject activity, AndroidJavaObject _builder)
        {
            // The activity is registered on the Java builder first, and the Video that Build will
            // later complete is created here.
            this.videoBuilder = _builder;
            this.videoBuilder = this.videoBuilder.Call<AndroidJavaObject>("setActivity", activity);
            video = new Video(activity);
        }

        public BuilderVideo SetPlacementId(string id)
        {
            this.videoBuilder = this.videoBuilder.Call<AndroidJavaObject>("setPlacementId", id);
            return this;
        }

        public BuilderVideo SetBackDisabled(bool backDisabled)
        {
            // The flag goes straight to the Java builder; what each of these booleans does is
            // decided on the Java side.
            this.videoBuilder = this.videoBuilder.Call<AndroidJavaObject>("setBackDisabled", backDisabled);
            return this;
        }

        public BuilderVideo SetPreloadDisabled(bool preloadDisabled)
        {
            this.videoBuilder = this.videoBuilder.Call<AndroidJavaObject>("setPreloadDisabled", preloadDisabled);
            return this;
        }

        public BuilderVideo SetShowDialog(bool showDialog)
        {
            this.videoBuilder = this.videoBuilder.Call<AndroidJavaObject>("setShowDialog", showDialog);
            return this;
        }

        public BuilderVideo SetDialogConfig(DialogConfig dialogConfig)
        {
            // The four DialogConfig fields go as separate arguments, in this order: title,
            // description, OK text, cancel text.
            this.videoBuilder = this.videoBuilder.Call<AndroidJavaObject>("setDialogConfig", dialogConfig.title, dialogConfig.description,
                dialogConfig.okButtonText, dialogConfig.cancelButtonText);
            return this;
        }

        public BuilderVideo SetOrientation(VideoOrientation orientation)
        {
            // The orientation is turned into a Java object by OrientationEnumToJava before the
            // call.
            videoBuilder = videoBuilder.Call<AndroidJavaObject>
                ("setOrientation", orientation.OrientationEnumToJava());
            return this;
        }

        /// <summary>
        /// Every call replaces all six stored handlers, so an omitted argument clears the handler
        /// set by an earlier call.
        /// </summary>
        public BuilderVideo SetVideoCallback(OnVideoCompleteDelegate videoCompleteCallback = null,
            OnVideoErrorCallbackDelegate ecallback = null,
            OnVideoReadyDelegate videoReady = null,
            OnVideoDismissDelegate videoDismiss = null,
            OnPalyRequestCanceledDelegate playRequestCanceled = null,
            OnVideoClickCallbackDelegate videoClick = null)
        {
            _onVideoReadyCallback = videoReady;
            _onVideoErrorCallback = ecallback;
            _onVideoCompleteCallback = videoCompleteCallback;
            _onVideoDismissCallback = videoDismiss;
            _onPlayRequestCanceledCallback = playRequestCanceled;
            _onVideoClickCallback = videoClick;
            // Besides being stored statically, the same delegates are wrapped in an
            // OnVideoCallback and registered with the Java builder through setCallBack.
            var onVideoCallback = new OnVideoCallback(videoReady, ecallback, videoCompleteCallback, videoDismiss, playRequestCanceled, videoClick);
            videoBuilder = videoBuilder.Call<AndroidJavaObject>
                ("setCallBack", onVideoCallback);
            return this;
        }

        public Video Build()
        {
            // Returns the Video from the constructor, and calling again replaces its videoObject.
            video.videoObject = videoBuilder.Call<AndroidJavaObject>("build");
            return video;
        }
        public void OnVideoReady()
        {
            // Each handler method below checks its static delegate first; with none set it logs an
            // error and returns instead of throwing.
            if (_onVideoReadyCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: onVideoReady in Builder Video Creashed !!!!");
                return;
            }
            _onVideoReadyCallback();
        }
        public void OnPlayRequestCanceled()
        {
            if (_onPlayRequestCanceledCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: onPlayRequest in Builder Video Creashed !!!!");
                return;
            }
            _onPlayRequestCanceledCallback();
        }
        public void OnError(string error)
        {
            if (_onVideoErrorCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: OnError in Builder Video Creashed !!!!");
                return;
            }
            // The error text arrives as a string and is wrapped in a new Exception before being
            // passed on.
            _onVideoErrorCallback(new System.Exception(error));
        }

        public void OnVideoDismiss()
        {
            if (_onVideoDismissCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: OnVideoDismiss in Builder Video Creashed !!!!");
                return;
            }
            _onVideoDismissCallback();
        }

        public void OnCompleteVideo(bool onCompleted)
        {
            if (_onVideoCompleteCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: OnCompleteVideo in Builder Video Creashed !!!!");
                return;
            }
            // The bool argument is forwarded as is; what true means is left to the sender.
            _onVideoCompleteCallback(onCompleted);
        }

        public void OnVideoClick()
        {
            if (_onVideoClickCallback == null)
            {
                Debug.LogError("LorlevanSDKLog :: Unity:: OnVideoClick in Builder Video Creashed !!!!");
                return;
            }
            _onVideoClickCallback();
        }
    }
}
