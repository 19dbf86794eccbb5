/*
 * Single persistent instance that fetches the shop remote configs into the base class cache: a
 * fetch starts after each completed login, going offline clears the cache, and callers read it
 * through GetData.
 */
using UnityEngine;

public class ShopItemsConfigsDataManager : DesignDataManagerBase<ShopItemsRemoteConfigsData>
{
    private static ShopItemsConfigsDataManager instance;
    public static ShopItemsConfigsDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ShopItemsConfigsDataManager").AddComponent<ShopItemsConfigsDataManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Later copies are destroyed. When Instance creates the object, AddComponent runs this before
    /// the getter assigns, so the new component registers itself.
    /// </summary>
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

    public void ReloadDataForNextTime()
    {
        GetDataInternal();
    }

    protected override void GetDataInternal()
    {
        new ShopItemsRemoteConfigsRequest().SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                this.data = resp.data;
                SendResult(data);
            }
            else
            {
                // On failure only the no-internet box is shown, and queued callbacks keep waiting
                // for a later successful fetch.
                NoInternet();
            }
        });
    }
}
