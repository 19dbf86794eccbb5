/// <summary>
/// Posts the app version and network version as form fields to Servers/checkVersion and returns the
/// shared promise, which resolves with the server's update flags and minimum version.
/// </summary>
public class CheckVersionRequest : BaseRequest<CheckVersionResponse>
{
    public const string URL = "Servers/checkVersion";

    private string version;
    private int networkVersion;

    public CheckVersionRequest(string version, int networkVersion)
    {
        this.version = version;
        this.networkVersion = networkVersion;
    }

    public override ResponsePromise<CheckVersionResponse> SendRequest()
    {
        SubmitRequest(URL, string.Format("version={0}&networkVersion={1}", version, networkVersion));
        return Promise;
    }
}
