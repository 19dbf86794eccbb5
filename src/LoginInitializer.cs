/*
 * Raises SplashController's lock count while UserLoginManager logs in, and lowers it when the
 * login callback runs, whether or not the login succeeded.
 */
using UnityEngine;

public class LoginInitializer : MonoBehaviour
{
    private void Start() {
        SplashController.LockLevel++;
        SplashController.GetLockLog("LoginInitializer");
        UserLoginManager.Instance.Login((bool success) =>{
            SplashController.LockLevel--;
            SplashController.ReleaseLockLog("LoginInitializer");
        });
    }
}
