/// <summary>
/// Asks for another user's public profile by user id.
/// </summary>
public class GetPublicProfileRequest : BaseRequest<GetPublicProfileResponse>
{
    private const string URL = "Users/getPublicProfile";

    private ulong userId;

    public GetPublicProfileRequest(ulong userId)
    {
        this.userId = userId;
    }

    public override ResponsePromise<GetPublicProfileResponse> SendRequest()
    {
        // The id goes as userId, so user 1001 sends "userId=1001".
        SubmitRequest(URL, "userId=" + userId);
        return Promise;
    }
}
