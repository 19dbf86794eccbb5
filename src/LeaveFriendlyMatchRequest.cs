/// <summary>
/// Asks to leave the friendly match with the given id.
/// </summary>
public class LeaveFriendlyMatchRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Clans/leaveFriendlyMatch";

    private ulong friendlyMatchId;

    public LeaveFriendlyMatchRequest(ulong friendlyMatchId)
    {
        this.friendlyMatchId = friendlyMatchId;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        // The id goes as friendly_match_id, so match 12 sends "friendly_match_id=12".
        SubmitRequest(URL, "friendly_match_id=" + friendlyMatchId);
        return Promise;
    }
}
