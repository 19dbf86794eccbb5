/*
 * Caches the shop item list for GetData callers. It is fetched after each completed login and
 * dropped when the user goes offline, and a single instance is kept across scene loads.
 */
using UnityEngine;

public class ShopItemsDataManager : DesignDataManagerBase<ShopItem[]>
{
    private static ShopItemsDataManager instance;
    public static ShopItemsDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ShopItemsDataManager").AddComponent<ShopItemsDataManager>();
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
    /// Refetches now: a successful result replaces the cache but reaches only callbacks that are
    /// already queued, so with none queued it only refreshes what later GetData calls receive.
    /// </summary>
    public void ReloadDataForNextTime()
    {
        GetDataInternal();
    }

    protected override void GetDataInternal()
    {
            new ShopItemListRequest().SendRequest().Done(resp =>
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
