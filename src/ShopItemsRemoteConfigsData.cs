/// <summary>
/// The shop's remote settings; nothing reads a member of them yet.
/// </summary>
public class ShopItemsRemoteConfigsData
{
}
