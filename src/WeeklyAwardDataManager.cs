/*
 * Caches the weekly past-winners data in one instance that lives through scene loads, fetching it
 * after each completed login and clearing it when the user goes offline.
 */
using UnityEngine;

public class WeeklyAwardDataManager : DesignDataManagerBase<PastWinnersData>
{
    private static WeeklyAwardDataManager instance;
    public static WeeklyAwardDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("WeeklyAwardDataManager").AddComponent<WeeklyAwardDataManager>();
            }
            return instance;
        }
    }
    
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(instance.gameObject);
        UserLoginManager.Instance.OnLoginCompleted += GetDataInternal;
        UserLoginManager.Instance.OnGoOffline += SetDataNull;
    }

    /// <summary>
    /// Starts a fresh fetch whose result replaces the cache; callers that are not already queued
    /// only see it on their next GetData call.
    /// </summary>
    public void ReloadDataForNextTime()
    {
        GetDataInternal();
    }

    protected override void GetDataInternal()
    {
            // On failure the cache keeps its previous value and the no-internet box is shown;
            // callbacks that are waiting stay queued.
            new PastWinnersRequest("weekly").SendRequest().Done(resp =>
            {
                if (resp.Successful)
                {
                    data = resp.data;
                    SendResult(data);
                }
                else
                {
                    NoInternet();
                }
            });
    }
}
