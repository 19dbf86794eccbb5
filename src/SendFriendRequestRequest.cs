/// <summary>
/// Asks Friends/sendFriendRequest to send a friend request to the user with this id, passed as
/// userId.
/// </summary>
public class SendFriendRequestRequest : BaseRequest<ServerResponse>
{
    private const string URL = "Friends/sendFriendRequest";

    private ulong userId;

    public SendFriendRequestRequest(ulong userId)
    {
        this.userId = userId;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "userId=" + userId);
        return Promise;
    }
}
