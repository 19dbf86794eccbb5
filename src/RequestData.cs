/*
 * Small user-related server requests and responses. Each request stores its arguments in its
 * constructor. SendRequest hands its endpoint path and a body of key=value pairs joined by & to
 * SubmitRequest, then returns the inherited Promise.
 */
using System;

public class UpdateUserCustomInfoRequest : BaseRequest<ServerResponse>
{
    private const string URL = "users/updateCustomInfo";

    private int colour4;
    private int colour6;
    private string dice;
    private string ring;
    private string symbol;
    private string storeName;

    public UpdateUserCustomInfoRequest(int colour4, int colour6, string dice, string ring, string symbol)
    {
        this.colour4 = colour4;
        this.colour6 = colour6;
        this.dice = dice;
        this.ring = ring;
        this.symbol = symbol;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL,
            string.Format("colour4={0}&colour6={1}&dice={2}&ring={3}&symbol={4}&storeName=inapp",
                colour4, colour6, dice, ring, symbol));
        return Promise;
    }
}

public class UpdateUserLanguageRequest : BaseRequest<ServerResponse>
{
    private const string URL = "Users/changeLanguage";
        
    private string language;

    public UpdateUserLanguageRequest(string language)
    {
        this.language = language;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "language=" + language);
        return Promise;
    }
}

public class UpdateUserProfileRequest : BaseRequest<ServerResponse>
{
    private const string URL = "Users/updateProfile";

    private string name;

    public UpdateUserProfileRequest(string name)
    {
        this.name = name;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        // EscapeDataString percent-encodes the name, so a space becomes %20 and an & in it cannot
        // start a new field.
        SubmitRequest(URL, "name=" + Uri.EscapeDataString(name));
        return Promise;
    }
}

public class UserIdToNickNameRequest : BaseRequest<UserIdToNickNameResponse>
{
    public const string URL = "users/userIdToNickName";

    private ulong[] ids;

    public UserIdToNickNameRequest(ulong[] ids)
    {
        this.ids = ids;
    }

    public override ResponsePromise<UserIdToNickNameResponse> SendRequest()
    {
        // Ids are joined by commas, so {5, 7} gives userIds=5,7 and an empty array sends userIds=
        // with nothing after it.
        SubmitRequest(URL, "userIds=" + string.Join(",", ids));
        return Promise;
    }
}

public class UserIdToNickNameResponse : ServerResponse
{
    public UserProfileBasic[] data;
}

public class UserShopPromotionRequest : BaseRequest<UserShopPromotionResponse>
{
    private const string URL = "Users/hasPromotion";

    private string storeName;

    public UserShopPromotionRequest(string storeName)
    {
        this.storeName = storeName;
    }

    public override ResponsePromise<UserShopPromotionResponse> SendRequest()
    {
        SubmitRequest(URL, "storeName=" + storeName);
        return Promise;
    }
}

public class UserShopPromotionResponse : ServerResponse
{
    public ShopItem data;
}

public class WatchAdsRequest : BaseRequest<WatchAdsRespone>
{
    public const string URL = "Users/watchAds";

    private bool canWatch;

    public WatchAdsRequest(bool canWatch)
    {
        this.canWatch = canWatch;
    }

    public override ResponsePromise<WatchAdsRespone> SendRequest()
    {
        // A bool formats as True or False in the body.
        SubmitRequest(URL, string.Format("canWatch={0}", canWatch));
        return Promise;
    }
}

public class WatchAdsRespone : ServerResponse
{
    public WatchAdsResponeData data;
}

public class WatchAdsResponeData
{
    public long nextTime;
    public int coin;
}
