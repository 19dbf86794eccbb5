/// <summary>
/// What the chat popup is shown: the signed-in user and the shop items they own.
/// </summary>
public class InGameChatViewBag
{
    public UserPromotionViewBag.Slot<User> user = new UserPromotionViewBag.Slot<User>();
    public UserPromotionViewBag.Slot<PaymentListData> ownedItemList = new UserPromotionViewBag.Slot<PaymentListData>();
}
