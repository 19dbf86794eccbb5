/// <summary>
/// The items of the shop that the user has bought, or is unlocking by videos, as the server keeps them.
/// </summary>
public class PaymentListData
{
    public class BankItem
    {
        public string item_store_id;

        /// <summary>
        /// 1 is owned; 0 is a video item still short of its videos.
        /// </summary>
        public int state;
        public int watch_video;
    }

    public BankItem[] bankItems;
}
