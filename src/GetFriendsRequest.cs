/// <summary>
/// Asks for the signed-in user's friends, sending no parameters, for FriendController.
/// </summary>
public class GetFriendsRequest : BaseRequest<GetFriendsResponse>
{
    private const string URL = "Friends/getFriends";

    public override ResponsePromise<GetFriendsResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
