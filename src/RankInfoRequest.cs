/// <summary>
/// Asks Servers/rankInfo for a table's rewards; the enums are sent as their integers, so
/// Professional gives tableType=2.
/// </summary>
public class RankInfoRequest : BaseRequest<RankInfoResponse>
{
    public const string URL = "Servers/rankInfo";

    private ServerConnectData.TableType tableType;
    private int player;
    private GameLauncher.GroupMode groupMode;

    public RankInfoRequest(ServerConnectData.TableType tableType, int player, GameLauncher.GroupMode groupMode)
    {
        this.tableType = tableType;
        this.player = player;
        this.groupMode = groupMode;
    }

    public override ResponsePromise<RankInfoResponse> SendRequest()
    {
        SubmitRequest(URL, string.Format("tableType={0}&player={1}&groupMode={2}", (int)tableType, player, (int)groupMode));
        return Promise;
    }
}
