/// <summary>
/// Asks for the signed-in user's blocked users, sending no parameters.
/// </summary>
public class GetBlockedUsersRequest : BaseRequest<BlockedUsersResponse>
{
    private const string URL = "Users/blockedUsers";

    public override ResponsePromise<BlockedUsersResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
