/// <summary>
/// Fetches all remote settings from Servers/remoteConfigValues, with no parameters.
/// </summary>
public class RemoteConfigRequest : BaseRequest<RemoteConfigResponse>
{
    public const string URL = "Servers/remoteConfigValues";

    public override ResponsePromise<RemoteConfigResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
