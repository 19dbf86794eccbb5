/// <summary>
/// Asks which multiplayer server to use for the client's network version.
/// </summary>
public class GetMultiplayerIpRequest : BaseRequest<GetMultiplayerIpResponse>
{
    public const string URL = "Servers/multiplayerIp";

    private int networkVersion;

    public GetMultiplayerIpRequest(int networkVersion)
    {
        this.networkVersion = networkVersion;
    }

    public override ResponsePromise<GetMultiplayerIpResponse> SendRequest()
    {
        // The version goes as networkVersion, so version 3 sends "networkVersion=3".
        SubmitRequest(URL, "networkVersion=" + networkVersion);
        return Promise;
    }
}
