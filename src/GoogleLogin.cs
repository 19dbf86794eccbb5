/*
 * On start, sets up Google Play Games with its own copy of the ID-token, email and profile
 * configuration and signs the user in. On success it posts the ID token as a form field to a login
 * endpoint and logs the server's reply.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine.SocialPlatforms;

public class GoogleLogin : MonoBehaviour
{
    void Start()
    {
        try {
            PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration
                .Builder()
                .RequestIdToken()
                .AddOauthScope("email")
                .AddOauthScope("profile")
                 .Build());
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            Debug.unityLogger.Log("Google Play Initialization success");
        }
        catch(Exception ex) {
            Debug.unityLogger.Log("Google Play Initialization failed: " + ex.Message);
        }


        // Sign-in runs even when initialization threw, because that exception is only logged; a
        // failed sign-in does nothing beyond the log line.
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => {
            Debug.unityLogger.Log("success=" + success);
            if (success) {
                string token = ((PlayGamesLocalUser)Social.localUser).GetIdToken();
                HttpWebRequestSender.Instance.SendPostRequest(new HttpPostRequestData("https://auth.example/mensch/Authgoogles/mobileGoogleLogin", $"id_token={token}", new OnHttpWebRequestComplete((resp)=>{
                    Debug.unityLogger.Log(resp.Response);
                })));
                Debug.unityLogger.Log("token received"); 
            }
        });
    }
}
