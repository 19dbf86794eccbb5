/// <summary>
/// ShopItem copy that adds video progress. The copying constructor takes the listed fields from an
/// existing item, and the two counts track videos watched against videos needed.
/// </summary>
public class VideoShopItem : ShopItem
{
    public VideoShopItem()
    {
    }

    public VideoShopItem(ShopItem shopItem)
    {
        coin = shopItem.coin;
        currency = shopItem.currency;
        discount = shopItem.discount;
        id = shopItem.id;
        itemname = shopItem.itemname;
        itemtype = shopItem.itemtype;
        more = shopItem.more;
        price = shopItem.price;
        priceafterdiscount = shopItem.priceafterdiscount;
        storeid = shopItem.storeid;
        storename = shopItem.storename;
    }

    public int CurrentVideoSeen;
    public int TotalVideoNeeded;
}
