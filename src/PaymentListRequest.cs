/// <summary>
/// Asks Shops/bankItems for the user's bank, with no parameters.
/// </summary>
public class PaymentListRequest : BaseRequest<PaymentListResponse>
{
    public const string URL = "Shops/bankItems";

    public override ResponsePromise<PaymentListResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
