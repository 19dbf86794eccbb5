/// <summary>
/// An item of the shop as the server sends it.
/// </summary>
public class ShopItem
{
    public enum Type
    {
        Ring,
        Symbol,
        Dice,
        Sentence,
        Emoji,
        Gift,
        Chat
    }

    public enum CurrencyType
    {
        Coin,
        Video,
        Vip,
        Level
    }

    public int id;
    public string itemname;
    public Type itemtype;
    /// <summary>
    /// The sentence category lock passes this id to PaymentListController.BuyForUser when its buy
    /// button is pressed.
    /// </summary>
    public string storeid;
    public string storename;
    public CurrencyType currency;
    public float price;
    public float discount;
    /// <summary>
    /// The sentence category lock shows this as its price, through float ToString.
    /// </summary>
    public float priceafterdiscount;
    public int coin;
    public string more;
    public int sort;
    public int newitem;
}
