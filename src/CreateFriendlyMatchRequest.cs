/// <summary>
/// Posts a clan friendly match setup to Clans/createFriendlyMatch: seat count, board type, group
/// mode as its enum's integer and players needed to start, e.g. player=4, type=classic,
/// require_player=2; the promise carries only success and message.
/// </summary>
public class CreateFriendlyMatchRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Clans/createFriendlyMatch";

    private int player;
    private string type;
    private GameLauncher.GroupMode groupMode;
    private int requirePlayer;

    public CreateFriendlyMatchRequest(int player, string type, GameLauncher.GroupMode groupMode, int requirePlayer)
    {
        this.player = player;
        this.type = type;
        this.groupMode = groupMode;
        this.requirePlayer = requirePlayer;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, string.Format("player={0}&type={1}&group_mode={2}&require_player={3}",
            player, type, (int)groupMode, requirePlayer));
        return Promise;
    }
}
