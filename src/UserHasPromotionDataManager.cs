/*
 * Holds the user's promotion shop item in one persistent instance, fetched after each completed
 * login and cleared on going offline, and handed out through GetData.
 */
using UnityEngine;

public class UserHasPromotionDataManager : DesignDataManagerBase<ShopItem>
{
    private static UserHasPromotionDataManager instance;
    public static UserHasPromotionDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("UserHasPromotionDataManager").AddComponent<UserHasPromotionDataManager>();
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
            // VersionManager.marketName is read at each fetch, so the request carries whatever
            // market value is set at that moment.
            new UserShopPromotionRequest(VersionManager.marketName).SendRequest().Done(resp =>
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
