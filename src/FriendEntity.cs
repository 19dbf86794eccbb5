/// <summary>
/// A friend as the server lists it: user id and name.
/// </summary>
public class FriendEntity
{
    public ulong id;
    public string name;
}
