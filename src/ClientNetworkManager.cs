using Mirror;

/// <summary>
/// The Game scene's network client: connects to the match server, asks to join a match of the
/// chosen kind, keeps the lobby's users and hands the game's events to GameEventHandler.
/// </summary>
public class ClientNetworkManager : NetworkManager
{
    public class JoinMatchMessage : NetworkMessage
    {
        public Board.BoardType boardType;
        public ServerConnectData.TableType tableType;
        public GameLauncher.GroupMode groupMode;
        public bool reconnect;
        public string cookie;

        public void Serialize(NetworkWriter writer)
        {
            writer.WritePackedInt32((int)boardType);
            writer.WritePackedInt32((int)tableType);
            writer.WritePackedInt32((int)groupMode);
            writer.WriteBoolean(reconnect);
            writer.WriteString(cookie);
        }

        public void Deserialize(NetworkReader reader)
        {
            boardType = (Board.BoardType)reader.ReadPackedInt32();
            tableType = (ServerConnectData.TableType)reader.ReadPackedInt32();
            groupMode = (GameLauncher.GroupMode)reader.ReadPackedInt32();
            reconnect = reader.ReadBoolean();
            cookie = reader.ReadString();
        }
    }

    public class LobbyUsersMessage : NetworkMessage
    {
        public UserProfileBasic[] users;

        public void Serialize(NetworkWriter writer)
        {
            GeneratedNetworkCode._WriteArrayUserProfileBasic_None(writer, users);
        }

        public void Deserialize(NetworkReader reader)
        {
            users = GeneratedNetworkCode._ReadArrayUserProfileBasic_None(reader);
        }
    }

    public IGameEventHandler GameEventHandler;

    /// <summary>
    /// The signed-in session's cookie, by which the match server knows the user.
    /// </summary>
    public string SessionCookie;

    private JoinMatchMessage joinMessage;

    public void StartGame(Board.BoardType boardType, ServerConnectData.TableType tableType, GameLauncher.GroupMode groupMode, bool reconnect, MultiplayerIpData.ServerInfo serverInfo)
    {
        joinMessage = new JoinMatchMessage { boardType = boardType, tableType = tableType, groupMode = groupMode, reconnect = reconnect, cookie = SessionCookie };
        networkAddress = serverInfo.ip;
        networkPort = serverInfo.port;
        NetworkClient.RegisterHandler<LobbyUsersMessage>(OnLobbyUsers);
        StartClient();
    }

    /// <summary>
    /// The server sends the users as they join, and every seat when play begins.
    /// </summary>
    private void OnLobbyUsers(NetworkConnection conn, LobbyUsersMessage message)
    {
        LobbyManager.Instance.SetUsers(message.users);
        if (message.users.Length == Board.GetMaxPlayerCount(joinMessage.boardType))
        {
            LobbyManager.Instance.Hide();
        }
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        base.OnClientConnect(conn);
        conn.Send(joinMessage);
    }
}
