/// <summary>
/// The answer to the shop item list request, with the items in data.
/// </summary>
public class ShopItemListResponse : ServerResponse
{
    public ShopItem[] data;
}
