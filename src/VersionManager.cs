/*
 * CheckVersion sends the app version and the fixed network version to the server. Only a
 * successful answer sets the two update flags and IsChecked, so they stay false until the first
 * success, and a later failure leaves them as they were. OpenUpdateLink opens the store page for
 * this app's package id.
 */
using System;
using UnityEngine;

/// <summary>
/// The app's store and network protocol version, and the server's answer on whether this build
/// must be updated.
/// </summary>
public static class VersionManager
{
    public static string marketName = "bazaar";

    private const int NetworkVersion = 1;

    public static bool IsChecked { get; private set; }
    public static bool NeedForceUpdate { get; private set; }
    public static bool NetworkNeedUpdate { get; private set; }

    public static int GetNetworkVersion()
    {
        return NetworkVersion;
    }

    public static void CheckVersion(Action<bool> onResult)
    {
        new CheckVersionRequest(Application.version, NetworkVersion).SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                NeedForceUpdate = resp.data.needForceUpdate;
                NetworkNeedUpdate = resp.data.networkNeedUpdate;
                IsChecked = true;
            }
            // The result tells only whether the check got through, not whether an update is
            // needed.
            onResult(resp.Successful);
        });
    }

    public static void OpenUpdateLink()
    {
        Application.OpenURL("bazaar://details?id=" + Application.identifier);
    }
}
