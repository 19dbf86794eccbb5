/// <summary>
/// Asks for the signed-in user's clan.
/// </summary>
public class GetMyClanRequest : BaseRequest<GetMyClanResponse>
{
    public const string URL = "Clans/getMyClan";

    public override ResponsePromise<GetMyClanResponse> SendRequest()
    {
        // The body is empty because no parameters are needed.
        SubmitRequest(URL, "");
        return Promise;
    }
}
