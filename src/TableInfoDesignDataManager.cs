/*
 * Caches table info for GetData callers in one instance that outlives scene loads; each completed
 * login starts a new fetch and going offline empties the cache.
 */
using UnityEngine;

public class TableInfoDesignDataManager : DesignDataManagerBase<TableInfoData>
{
    private static TableInfoDesignDataManager instance;
    public static TableInfoDesignDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TableInfoDesignDataManager").AddComponent<TableInfoDesignDataManager>();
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
            // A failed response leaves data untouched, so a value cached by an earlier fetch keeps
            // being served until it is cleared.
            new TableInfoRequest(2).SendRequest().Done(resp =>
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
