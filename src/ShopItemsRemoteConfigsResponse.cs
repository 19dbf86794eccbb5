/// <summary>
/// The answer to the remote configs request, with the shop's remote settings in data.
/// </summary>
public class ShopItemsRemoteConfigsResponse : ServerResponse
{
    public ShopItemsRemoteConfigsData data;
}
