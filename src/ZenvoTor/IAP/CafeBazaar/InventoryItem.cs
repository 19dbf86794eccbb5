namespace ZenvoTor.IAP.CafeBazaar
{
    /// <summary>
    /// A product as the store lists it, with the player's purchase of it when one is owned.
    /// </summary>
    public class InventoryItem
    {
        public SkuDetails details;
        public PurchaseData purchase;
    }
}
