using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the splash scene up while anything holds a lock on it, then loads "MainMenu".
/// </summary>
public class SplashController : MonoBehaviour
{
    public static int LockLevel;

    private bool loading;

    public static void GetLockLog(string owner)
    {
        Debug.Log("Splash locked by " + owner + ", level " + LockLevel);
    }

    public static void ReleaseLockLog(string owner)
    {
        Debug.Log("Splash released by " + owner + ", level " + LockLevel);
    }

    private void Update()
    {
        if (LockLevel == 0 && !loading)
        {
            loading = true;
            SceneManager.LoadScene("MainMenu");
        }
    }
}
