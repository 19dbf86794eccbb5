/*
 * Hands a Java listener object to Android code, which calls back into C# with either a result or
 * an error message. onSuccess reads the version, links, trackers and assets out of the Java result
 * through getter calls. It packs them into a NativeResponse that also keeps the raw Java object,
 * and passes that to the success delegate. onError wraps the message in an Exception for the error
 * delegate. If a delegate is null, its callback does nothing.
 */
using System;
using UnityEngine;
namespace Lorlevan
{
    public class OnLorlevanNativeListener : AndroidJavaProxy
    {
        /// <summary>
        /// Fonksiyon callback ı 
        /// </summary>
        private Native.LorlevanNativeListenerDelegate callback;
        /// <summary>
        /// Error delegate used by onError; it may be null.
        /// </summary>
        private Native.ErrorLorlevanNativeListenerDelegate ecallback;
        /// <summary>
        ///  Setting callback isteplerini
        /// </summary>
        /// <param name="callback"></param>
        public OnLorlevanNativeListener(Native.LorlevanNativeListenerDelegate callback, Native.ErrorLorlevanNativeListenerDelegate ecallback)
            : base("agency.lorlevan.sdk.LorlevanNativeListener")
        {

            // Either delegate may be null, because each callback method checks for null before it
            // invokes its delegate.
            this.callback = callback;
            this.ecallback = ecallback;
        }

        /// <summary>
        /// AndroidJavaProxy dispatches the Java interface call to this method by name, so the name
        /// must match the Java method exactly.
        /// </summary>
        void onSuccess(AndroidJavaObject result)
        {
            // Nothing is read from the Java result unless a success delegate is set.
            if (callback != null)
            {
                string version = result.Call<string>("getVersion");
                // Url and Clicktrackers are read from a nested Java object rather than from result
                // directly.
                AndroidJavaObject linksObj = result.Call<AndroidJavaObject>("getLinks");
                Links links = new Links
                {
                    Url = linksObj.Call<string>("getUrl"),
                    Clicktrackers = linksObj.Call<string[]>("getClicktrackers")
                };
                string[] imptrackers = result.Call<string[]>("getImptrackers");
                string jstracker = result.Call<string>("getJstracker");
                AndroidJavaObject assetsObj = result.Call<AndroidJavaObject>("getAssets");
                AndroidJavaObject titel = assetsObj.Call<AndroidJavaObject>("getTitel");
                var description = assetsObj.Call<AndroidJavaObject>("getData");
                AndroidJavaObject image = assetsObj.Call<AndroidJavaObject>("getImage");
                string titelId = titel.Call<string>("getId");
                string titelStr = titel.Call<string>("getTitel");
                string descId = "";
                string descStr = "";
                string imageId   = "";
                int imageWidth = 10;
                int imageHeight = 10;
                // The Java byte array is converted to a C# byte[] by the generic Call.
                byte[] imageBytes = image.Call<byte[]>("getImageByteArray");

                AssetsDM asset = new AssetsDM();
                asset.titel = new TitleDM { Id = titelId, Text = titelStr};
                // The description and the image are each wrapped in a one-element array.
                asset.description = new DescriptionDM[1]{new DescriptionDM { Id = descId, Text = descStr}};
                asset.image = new ImageDM[1] { new ImageDM { Id = imageId, Picture = imageBytes, Width = imageWidth, Height = imageHeight } };

                NativeResponse nativeResponse = new NativeResponse()
                {
                    Version = version,
                    Links = links,
                    Imptrackers = imptrackers,
                    Jstracker = jstracker,
                    AssetsDM = asset,
                    androidModel = result,
                };
                callback(nativeResponse);
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// Java passes only a message string, and this method turns it into an Exception for the C#
        /// side.
        /// </summary>
        void onError(string ex)
        {
            if (ecallback != null)
                ecallback(new Exception(ex));
        }
    }
}
