/*
 * Keeps the spinner design data cached in a single instance that lives through scene loads,
 * refetching it after every completed login and clearing it when the user goes offline.
 */
using UnityEngine;

public class SpinnerDesignDataManager : DesignDataManagerBase<SpinnerDesignEntity>
{
    private static SpinnerDesignDataManager instance;
    public static SpinnerDesignDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("SpinnerDesignDataManager").AddComponent<SpinnerDesignDataManager>();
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
    
    protected override void GetDataInternal()
    {
            // A fetch started by login usually finds no queued callbacks, so SendResult does
            // nothing and the result only lands in the cache, where later GetData calls pick it
            // up.
            new GetSpinnerDesignDataRequest().SendRequest().Done(resp =>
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
