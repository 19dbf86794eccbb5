/*
 * Drives Google sign-in to obtain an ID token. Start runs only the TestButon path, which calls
 * GoogleInitializer.Init twice. Whenever initialisation reports success, it asks
 * GoogleInitializer.Authenticate for a token and logs whether one arrived, along with the stack
 * trace. Starttt configures and activates Play Games with an ID token and the email and profile
 * scopes, then authenticates the local user. On success it writes the token into the input field
 * and sends it in a GoogleLoginRequest.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class GetToken : MonoBehaviour
{
    public InputField input;
    public void Start()
    {
        TestButon();
    }

    public void Starttt()
    {
        try
        {
            var config = new PlayGamesClientConfiguration.Builder()
                .RequestIdToken()
                .AddOauthScope("email")
                .AddOauthScope("profile")
                .Build();
            PlayGamesPlatform.InitializeInstance(config);
            // recommended for debugging:
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();
            Debug.unityLogger.Log("Google Play Initialization success");
        }
        catch (Exception e)
        {
            Debug.unityLogger.Log("Google Play Initialization failed: " + e.Message);
        }
        // Authentication is attempted even when the configuration above threw, because the catch
        // only logs.
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => {
            Debug.unityLogger.Log("googleSuccess=" + success);
            if (success) {
                string token = ((PlayGamesLocalUser)Social.localUser).GetIdToken();
                input.text = token;
                Debug.unityLogger.Log("token received=" + !string.IsNullOrEmpty(token));
                new GoogleLoginRequest(token).SendRequest();
            }
        });
    }

    public void TestButon()
    {
        for (int i = 0; i < 2; i++)
        {
            // C# shares one for-loop variable across iterations, so k keeps each callback's own
            // iteration number (0 or 1).
            int k = i;
            GoogleInitializer.Init( initResult =>
            {
                if (initResult)
                {
                    GoogleInitializer.Authenticate(idTokenn =>
                        {
                            Debug.Log("k= " + k +" token received:" + !string.IsNullOrEmpty(idTokenn));
                            Debug.Log(Environment.StackTrace);
                        }
                    );
                }
            });
        }
    }
}
