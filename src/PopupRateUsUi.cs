/*
 * Asks the player to rate the app: showing it and pressing rate are logged to analytics, "yes"
 * opens the app's store page through an Android intent, and "no" resets the win counter kept by
 * RateUsUserController.
 */
using System;
using ZenvoTor.UnityUI.UITweene;
using TMPro;
using UnityEngine;

public class PopupRateUsUi : PopupUI
{
    /// <summary>
    /// This hides the base ShowPopup rather than overriding it, so the "Open" event is logged only
    /// when the call is made through a PopupRateUsUi reference.
    /// </summary>
    public void ShowPopup()
    {
        base.ShowPopup();
        FirebaseAnalyticManager.LogPopupRate("Open");
    }

    public void Pressed_YesButton()
    {
        // In the editor there is no Android activity to call, so the button does nothing there,
        // not even closing the popup.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.LinuxEditor)
            return;

        // The user is marked as having rated before the store launch is tried, so a failed launch
        // still counts.
        RateUsUserController.Instance.SetRateUsForUser();

        try
        {
            string packageName = Application.identifier;

            // Gets the running Unity activity and starts an intent with the EDIT action on the
            // store URI built from this app's package name.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + packageName);
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.EDIT", uriObject);
            currentActivity.Call("startActivity", intent);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }


        FirebaseAnalyticManager.LogPopupRate("ClickRateButton");
        HidePopup();
    }

    /// <summary>
    /// Declining does not mark the user as rated; it only restarts the win count.
    /// </summary>
    public void Pressed_NoButton()
    {
        RateUsUserController.Instance.ResetWinCounter();
        HidePopup();
    }
}
