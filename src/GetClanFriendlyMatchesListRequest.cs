/// <summary>
/// Asks for the friendly matches of one clan, and the reply fills
/// GetClanFriendlyMatchesListResponse.
/// </summary>
public class GetClanFriendlyMatchesListRequest : BaseRequest<GetClanFriendlyMatchesListResponse>
{
    public const string URL = "Clans/getFriendlyMatches";

    private ulong clanId;

    public GetClanFriendlyMatchesListRequest(ulong clanId)
    {
        this.clanId = clanId;
    }

    public override ResponsePromise<GetClanFriendlyMatchesListResponse> SendRequest()
    {
        // The id goes as clan_id, so clan 42 sends "clan_id=42".
        SubmitRequest(URL, "clan_id=" + clanId);
        return Promise;
    }
}
