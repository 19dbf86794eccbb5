/// <summary>
/// Server response carrying a User in its data field.
/// </summary>
public class GetUserInfoResponse : ServerResponse
{
    public User data;
}
