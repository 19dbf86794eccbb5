/// <summary>
/// Asks Shops/itemsRemoteConfigs with no parameters and returns the promise that the base request
/// resolves with the server's answer.
/// </summary>
public class ShopItemsRemoteConfigsRequest : BaseRequest<ShopItemsRemoteConfigsResponse>
{
    public const string URL = "Shops/itemsRemoteConfigs";

    public override ResponsePromise<ShopItemsRemoteConfigsResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
