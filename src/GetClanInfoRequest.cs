/// <summary>
/// Asks for one clan's details, its members and its trophies.
/// </summary>
public class GetClanInfoRequest : BaseRequest<GetClanInfoResponse>
{
    private const string URL = "Clans/getClanInfo";

    private ulong clanId;

    public GetClanInfoRequest(ulong clanId)
    {
        this.clanId = clanId;
    }

    public override ResponsePromise<GetClanInfoResponse> SendRequest()
    {
        // This call names its field clanId, so clan 7 sends "clanId=7".
        SubmitRequest(URL, "clanId=" + clanId);
        return Promise;
    }
}
