/*
 * Forwards the events of a Java video listener to C# delegates that are supplied once, at
 * construction. Java calls videoReady, videoError, videoComplete, videoDismiss, videoClick and
 * playRequestCanceled on this proxy by name. Each of these invokes its delegate only when the
 * delegate is non-null, so any of them can be passed as null. Only videoError converts its
 * argument, from a message string into an Exception; videoComplete passes its bool through
 * unchanged.
 */
using UnityEngine;
using System;

using BuilderVideo = Lorlevan.BuilderVideo;
namespace Lorlevan
{

    /// <summary>
    /// Its methods stay private, because the proxy reaches them by matching names with the Java
    /// interface.
    /// </summary>
    public class OnVideoCallback : AndroidJavaProxy
    {
        /// <summary>
        /// Fonksiyon callback ı 
        /// </summary>
        private BuilderVideo.OnVideoErrorCallbackDelegate ecallback;
        private BuilderVideo.OnVideoClickCallbackDelegate videoclickcallback;
        private BuilderVideo.OnVideoCompleteDelegate videoCompletecallback;
        private BuilderVideo.OnVideoDismissDelegate dismissCallback;
        private BuilderVideo.OnVideoReadyDelegate videoReadyCallback;
        private BuilderVideo.OnPalyRequestCanceledDelegate playRequestCanceledCallback;
        /// <summary>
        ///  Setting callback isteplerini
        /// </summary>
        /// <param name="callback"></param>
        public OnVideoCallback(BuilderVideo.OnVideoReadyDelegate videoReady,
            BuilderVideo.OnVideoErrorCallbackDelegate ecallback,
            BuilderVideo.OnVideoCompleteDelegate videoCompletecallback,
            BuilderVideo.OnVideoDismissDelegate videoDismissCallback,
            BuilderVideo.OnPalyRequestCanceledDelegate playRequestCanceledCallback,
            BuilderVideo.OnVideoClickCallbackDelegate videoClickCallback)
            : base("agency.lorlevan.sdk.LorlevanVideoListener")
        {
            // The constructor takes its parameters in a different order from the field
            // declarations: ready comes first and click comes last.
            this.videoReadyCallback = videoReady;
            this.ecallback = ecallback;
            this.videoCompletecallback = videoCompletecallback;
            this.dismissCallback = videoDismissCallback;
            this.playRequestCanceledCallback = playRequestCanceledCallback;
            this.videoclickcallback = videoClickCallback;
        }

        /// <summary>
        /// Bir hata oluştuğunda gelen istekler
        /// </summary>
        /// <param name="error"></param>

        void videoError(string error)
        {
            if (ecallback != null)
            {
                ecallback(new Exception(error));
            }

        }

        /// <summary>
        /// The flag from Java is handed to the delegate exactly as it arrives.
        /// </summary>
        void videoComplete(bool onCompeleted)
        {
            if (videoCompletecallback != null)
            {
                videoCompletecallback(onCompeleted);
            }

        }

        void videoDismiss()
        {
            if (dismissCallback != null)
            {
                dismissCallback();
            }
        }

        void videoClick()
        {
            if (videoclickcallback != null)
            {
                videoclickcallback();
            }
        }


        void videoReady()
        {
            if (videoReadyCallback != null)
            {
                videoReadyCallback();
            }
        }

        /// <summary>
        /// Raised when a play request is cancelled instead of being played, and forwarded with no
        /// arguments.
        /// </summary>
        void playRequestCanceled()
        {
            if (playRequestCanceledCallback != null)
            {
                playRequestCanceledCallback();
            }
        }
    }
}
