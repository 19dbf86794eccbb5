/// <summary>
/// Asks for one leaderboard, chosen by its LeaderBoardType.
/// </summary>
public class GetLeaderboardRequest : BaseRequest<GetLeaderboardResponse>
{
    private const string URL = "Leaderboards/getLeaderboard";

    private LeaderBoardType type;

    public GetLeaderboardRequest(LeaderBoardType type)
    {
        this.type = type;
    }

    public override ResponsePromise<GetLeaderboardResponse> SendRequest()
    {
        // String concatenation writes the enum member's name and not its number, so the server
        // receives type= followed by that name.
        SubmitRequest(URL, "type=" + type);
        return Promise;
    }
}
