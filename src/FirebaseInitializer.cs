/*
 * Runs Firebase's dependency check when the component wakes and reports the outcome through two
 * static flags. IsInitializing stays true until the check finishes, and IsInitialized then tells
 * whether Firebase can be used. Windows and Linux players skip the check and report not
 * initialized at once.
 */
using Firebase;
using Firebase.Extensions;
using UnityEngine;

public class FirebaseInitializer : MonoBehaviour
{
    private static bool isInitializing = true;

    public static bool IsInitializing
    {
        get { return isInitializing; }
        private set { isInitializing = value; }
    }

    public static bool IsInitialized { get; private set; }

    private void Awake() {
        isInitializing = true;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer) {
            isInitializing = false;
            IsInitialized = false;
            return;
        }
        // ContinueWithOnMainThread runs the callback on Unity's main thread, so both flags are
        // written there.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                Debug.Log("Firebase is ready to use");
                IsInitialized = true;
                isInitializing = false;
                return;
            }
            Debug.LogError(string.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            IsInitialized = false;
            isInitializing = false;
        });
    }
}
