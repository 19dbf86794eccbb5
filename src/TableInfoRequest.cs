/// <summary>
/// Asks Servers/tableInfo for the table fees and place awards, passing the version given to the
/// constructor as the version field.
/// </summary>
public class TableInfoRequest : BaseRequest<TableInfoResponse>
{
    public const string URL = "Servers/tableInfo";

    private int version;

    public TableInfoRequest(int version)
    {
        this.version = version;
    }

    public override ResponsePromise<TableInfoResponse> SendRequest()
    {
        SubmitRequest(URL, "version=" + version);
        return Promise;
    }
}
