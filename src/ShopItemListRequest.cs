/// <summary>
/// Asks the server's Shops/itemList endpoint with no parameters and returns the base request's
/// promise for the answer.
/// </summary>
public class ShopItemListRequest : BaseRequest<ShopItemListResponse>
{
    public const string URL = "Shops/itemList";

    public override ResponsePromise<ShopItemListResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
