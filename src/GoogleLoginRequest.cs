/// <summary>
/// Signs in with a Google id token; the server answers with the session cookie, which
/// HttpWebRequestSender keeps for the later calls.
/// </summary>
public class GoogleLoginRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Authgoogles/mobileGoogleLogin";

    private string idToken;

    public GoogleLoginRequest(string idToken)
    {
        this.idToken = idToken;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "id_token=" + idToken);
        return Promise;
    }
}
