/// <summary>
/// The multiplayer server data returned for that network version.
/// </summary>
public class GetMultiplayerIpResponse : ServerResponse
{
    public MultiplayerIpData data;
}
