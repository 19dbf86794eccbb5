/*
 * Wraps a Java video object and the activity that owns it. The constructor stores only the
 * activity, so videoObject must be assigned before Play, CanRequest or GetDownloadProgress is
 * called.
 */
using UnityEngine;
namespace Lorlevan
{
public class Video
{

	public AndroidJavaObject videoObject;
    public AndroidJavaObject currentActivity;



    public void Play(){
        // Only play is sent to the activity's UI thread, while the other calls run on the caller's
        // thread.
        currentActivity.Call("runOnUiThread", (AndroidJavaRunnable)(() =>{
            videoObject.Call("play");
        }));
	}

	public bool CanRequest(){
		return videoObject.Call<bool>("canRequest");
	}

	public Video(AndroidJavaObject _activity){
        currentActivity = _activity;
    }

	public int GetDownloadProgress(){
		return videoObject.Call<int>("getDownloadProgress");
	}
}
}
