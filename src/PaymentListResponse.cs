/// <summary>
/// The answer of PaymentListRequest and of BuyItemsRequest; data holds the bank.
/// </summary>
public class PaymentListResponse : ServerResponse
{
    public PaymentListData data;
}
