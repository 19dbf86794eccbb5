using System.Collections.Generic;

/// <summary>
/// The match servers the server answers, by region.
/// </summary>
public class MultiplayerIpData
{
    public class ServerInfo
    {
        public string ip;
        public int port;
    }

    public List<ServerInfo> iran;
}
