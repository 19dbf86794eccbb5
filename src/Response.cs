/// <summary>
/// Server response whose data holds remote configuration numbers such as lobby wait time and tick
/// rate.
/// </summary>
public class ServerConfigResponse : ServerResponse
{
    public ServerConfigData data;
}

public class ServerConfigData
{
    public int lobbyWaitTime;
    public int tagetFPS;
    public int serverTickRate;
    public int maxConnection;
}
