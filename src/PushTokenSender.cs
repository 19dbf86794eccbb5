/*
 * Sends each Firebase messaging token received after Awake to the server in a
 * SendPushTokenRequest.
 */
using Firebase.Messaging;
using UnityEngine;

public class PushTokenSender : MonoBehaviour
{
    private void Awake()
    {
        FirebaseMessaging.TokenReceived += OnTokenReceived;
    }

    private static void OnTokenReceived(object sender, TokenReceivedEventArgs e)
    {
        new SendPushTokenRequest(e.Token).SendRequest();
    }
}
