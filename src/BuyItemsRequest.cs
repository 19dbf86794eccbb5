/// <summary>
/// Buys shop items by store id; the answer is the user's bank after the purchase.
/// </summary>
public class BuyItemsRequest : BaseRequest<PaymentListResponse>
{
    public const string URL = "Shops/buyItems";

    private string[] storeIds;

    public BuyItemsRequest(string[] storeIds)
    {
        this.storeIds = storeIds;
    }

    public override ResponsePromise<PaymentListResponse> SendRequest()
    {
        SubmitRequest(URL, "storeIds=" + string.Join(",", storeIds));
        return Promise;
    }
}
