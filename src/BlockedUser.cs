/// <summary>
/// A player whom the signed-in user has blocked in the in-game chat.
/// </summary>
public class BlockedUser
{
    public ulong blocked_user_id;
}
