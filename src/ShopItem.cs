/// <summary>
/// An item of the shop as the server sends it.
/// </summary>
public class ShopItem
{
    public string storeid;
}
