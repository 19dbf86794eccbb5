/// <summary>
/// What this device remembers of the shop's promotions: the last pack the player saw.
/// </summary>
public class UserPromotion
{
    public string LastSeenPromotionPack;
}
