/// <summary>
/// Tells the server that the user still waits in the match.
/// </summary>
public class FreshFriendlyMatchRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Clans/freshFriendlyMatch";

    private ulong friendlyMatchId;

    public FreshFriendlyMatchRequest(ulong friendlyMatchId)
    {
        this.friendlyMatchId = friendlyMatchId;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "friendly_match_id=" + friendlyMatchId);
        return Promise;
    }
}
