/*
 * Entry point that connects Unity to the Java Ads object. The constructor finds the current
 * activity through UnityPlayer and creates the Ads instance with it. Each Create method asks that
 * object for a Java builder and wraps it together with the activity. Awake creates the
 * "LorlevanMessage" object holding BuilderVideo, Native and Banner components, kept across scene
 * loads.
 */
using System;
using UnityEngine;

namespace Lorlevan
{
    public class LorlevanSDK : Singleton<LorlevanSDK>
    {
        private AndroidJavaObject currentActivity;
        private AndroidJavaObject adsObject;
        AndroidJavaClass activityClass;
        public static GameObject gameOBJ;
        private void Awake()
        {
            // The static check keeps a second LorlevanSDK from creating another message object.
            if (gameOBJ == null)
            {
                gameOBJ = new GameObject("LorlevanMessage");
                gameOBJ.AddComponent<BuilderVideo>();
                gameOBJ.AddComponent<Native>();
                gameOBJ.AddComponent<Banner>();
                // Furthermore we make sure that we don't destroy between scenes
                DontDestroyOnLoad(gameOBJ);
            }
        }

        public LorlevanSDK()
        {
            try
            {
                activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                adsObject = new AndroidJavaObject("agency.lorlevan.sdk.Ads", currentActivity);
            }
            catch (Exception e)
            {
                // A failure is only logged and adsObject stays null, so any later Create call
                // throws NullReferenceException.
                Debug.Log("LorlevanSDKLog :: Unity::" + e.Message);
            }
        }
        public BuilderBanner CreateBanner()
        {
            AndroidJavaObject builder = adsObject.Call<AndroidJavaObject>("createBanner");
            return new BuilderBanner(currentActivity, builder);
        }
        public BuilderVideo CreateVideo()
        {
            AndroidJavaObject builder = adsObject.Call<AndroidJavaObject>("createVideo");
            return new BuilderVideo(currentActivity, builder);
        }
        public BuilderNative CreateNative()
        {
            AndroidJavaObject builder = adsObject.Call<AndroidJavaObject>("createNative");
            return new BuilderNative(currentActivity, builder);
        }
    }
}
