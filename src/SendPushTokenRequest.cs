/// <summary>
/// Saves this device's push token through Users/savePushToken; the token is appended exactly as
/// given.
/// </summary>
public class SendPushTokenRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Users/savePushToken";

    private string token;

    public SendPushTokenRequest(string token)
    {
        this.token = token;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "token=" + token);
        return Promise;
    }
}
