/// <summary>
/// Posts to the remote server config endpoint with no body parameters and returns the inherited
/// promise.
/// </summary>
public class ServerConfigRequest : BaseRequest<ServerConfigResponse>
{
    public const string URL = "Servers/serverRemoteConfig";

    public override ResponsePromise<ServerConfigResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
