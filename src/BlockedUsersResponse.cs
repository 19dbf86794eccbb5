/// <summary>
/// Server reply whose data is the user's current blocked list.
/// </summary>
public class BlockedUsersResponse : ServerResponse
{
    public BlockedUser[] data;
}
