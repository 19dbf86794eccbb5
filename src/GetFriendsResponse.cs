/// <summary>
/// The friends list, which FriendController keeps when the call succeeds.
/// </summary>
public class GetFriendsResponse : ServerResponse
{
    public FriendEntity[] data;
}
