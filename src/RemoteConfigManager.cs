using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The remote settings by key, fetched from the server while the splash is up; a key the server did
/// not send, or any key when it could not be reached, reads as an empty string.
/// </summary>
public class RemoteConfigManager : MonoBehaviour
{
    public static RemoteConfigManager Instance { get; private set; }

    private Dictionary<string, string> values = new Dictionary<string, string>();

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        SplashController.LockLevel++;
        SplashController.GetLockLog("RemoteConfigManager");
        new RemoteConfigRequest().SendRequest().Done(resp =>
        {
            if (resp.Successful && resp.data != null)
            {
                values = resp.data;
            }
            SplashController.LockLevel--;
            SplashController.ReleaseLockLog("RemoteConfigManager");
        });
    }

    public string GetValueString(string key)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : "";
    }
}
