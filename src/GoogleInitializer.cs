/*
 * Wraps Google Play Games setup and sign-in behind static methods whose callback queues are
 * shared, so callers that overlap all receive one result. Init configures the platform to request
 * an ID token with the email and profile scopes and then activates it; Authenticate signs in the
 * local user and passes back that user's ID token.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class GoogleInitializer
{

    private static bool isInit;
    private static bool initing;
    private static bool authenticating;
    private static Action<string> authenticateCallback;
    private static Action<bool> initCallbacks;

    public static void Init(Action<bool> onResult) {

        // Once an init has succeeded, later callers are answered at once with true; otherwise the
        // callback is queued.
        if(!isInit) {
            initCallbacks += onResult;
        }
        else {
            onResult(true);
            return;
        }

        // A call made while initing is set only queues its callback, which the run already in
        // progress answers.
        if(initing) {
            return;
        }

        try {
            initing = true;
            PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration
                .Builder()
                .RequestIdToken()
                .AddOauthScope("email")
                .AddOauthScope("profile")
                 .Build());
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            Debug.unityLogger.Log("Google Play Initialization success");
            isInit = true;
            if (initCallbacks != null) {
                var cache = initCallbacks;
                initCallbacks = null;
                initing = false;
                cache(true);
            }
        }
        catch (Exception ex) {
            // On failure isInit stays false, so the next Init call tries again, and every queued
            // callback receives false.
            Debug.unityLogger.Log("Google Play Initialization failed: " + ex.Message);
            if (initCallbacks != null) {
                var cache = initCallbacks;
                initCallbacks = null;
                initing = false;
                cache(false);
            }
        }
    }

    public static void Authenticate(Action<string> onResult) {
        
        // Callbacks collect until the platform answers; only the first caller starts
        // authentication, and each queued callback then receives the token on success or null on
        // failure.
        authenticateCallback += onResult;

        if(authenticating) {
            return;
        }
        authenticating = true;
        
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => {
            Debug.unityLogger.Log("Authenticate=" + success);
            if (success) {
                string token = ((PlayGamesLocalUser)Social.localUser).GetIdToken();
                Debug.Log("authenticateCallback!=null " + (authenticateCallback != null));
                if (authenticateCallback!=null) {
                    var cache = authenticateCallback;
                    authenticateCallback = null;
                    authenticating = false;
                    cache(token);
                }
            }
            else {
                if (authenticateCallback != null) {
                    var cache = authenticateCallback;
                    authenticateCallback = null;
                    authenticating = false;
                    cache(null);
                }
            }
        });
    }
    
    public static void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
}
