/// <summary>
/// Posts to the user info endpoint with avgWinRank sent as True or False and the cookie passed
/// along; the parameterless form sends a null cookie and False.
/// </summary>
public class GetUserInfoRequest : BaseRequest<GetUserInfoResponse>
{
    public const string URL = "Users/getUserInfo";

    private readonly string m_cookie;
    private readonly bool avgWinRank;

    public GetUserInfoRequest(string cookie, bool avgWinRank = false)
    {
        m_cookie = cookie;
        this.avgWinRank = avgWinRank;
    }

    public GetUserInfoRequest()
    {
        
    }

    public override ResponsePromise<GetUserInfoResponse> SendRequest()
    {
        SubmitRequest(URL, "avgWinRank=" + avgWinRank, 0, m_cookie);
        return Promise;
    }
}
