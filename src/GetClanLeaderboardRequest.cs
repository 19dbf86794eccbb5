/// <summary>
/// Asks for the clan leaderboard, and the request sends no parameters.
/// </summary>
public class GetClanLeaderboardRequest : BaseRequest<GetClanLeaderboardResponse>
{
    private const string URL = "Leaderboards/getClanLeaderboard";

    public override ResponsePromise<GetClanLeaderboardResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
