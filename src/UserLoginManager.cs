/*
 * Each step of Login runs in the callback of the step before it: Google initialisation, Google
 * authentication for an ID token, the server's Google login with that token, and then the user
 * load through UserController. The first step that fails ends the chain in GoOffline, which
 * reports false. When every step succeeds, IsLogin is set, OnLoginCompleted is raised and only
 * then is onResult called with true.
 */
using System;

/// <summary>
/// Signs in with the device's Google account, opens a session on the game server and loads the
/// user. Any failure leaves the game offline.
/// </summary>
public class UserLoginManager
{
    private static UserLoginManager instance;
    public static UserLoginManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserLoginManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Raised only after the user has loaded, and before onResult gets true.
    /// </summary>
    public Action OnLoginCompleted;
    public Action OnGoOffline;

    public bool IsLogin { get; private set; }

    public void Login(Action<bool> onResult)
    {
        GoogleInitializer.Init(initResult =>
        {
            if (!initResult)
            {
                GoOffline(onResult);
                return;
            }
            GoogleInitializer.Authenticate(idToken =>
            {
                if (string.IsNullOrEmpty(idToken))
                {
                    GoOffline(onResult);
                    return;
                }
                new GoogleLoginRequest(idToken).SendRequest().Done(resp =>
                {
                    if (!resp.Successful)
                    {
                        GoOffline(onResult);
                        return;
                    }
                    // LoadData also passes the user to UserController's views and may switch the
                    // language, so the user is in place before the login counts as complete.
                    UserController.Instance.LoadData().Done((success, user) =>
                    {
                        if (!success)
                        {
                            GoOffline(onResult);
                            return;
                        }
                        // IsLogin is already true when the OnLoginCompleted listeners run.
                        IsLogin = true;
                        if (OnLoginCompleted != null)
                        {
                            OnLoginCompleted();
                        }
                        onResult(true);
                    });
                });
            });
        });
    }

    private void GoOffline(Action<bool> onResult)
    {
        // A later failed Login clears IsLogin even after an earlier success.
        IsLogin = false;
        if (OnGoOffline != null)
        {
            OnGoOffline();
        }
        NoInternetMessageBox.Show();
        onResult(false);
    }
}
