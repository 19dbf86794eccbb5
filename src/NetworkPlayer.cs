/*
 * Mirror's generated RPC plumbing is bypassed here. Each message is packed by hand into a
 * NetworkWriter and sent by method name through SendTargetRPCInternal or SendCommandInternal. The
 * matching Target or Cmd method reads the fields back in exactly the order they were written. On
 * the server, DoDice and ChoosePiece store the Game that the Cmd methods act on, so a command
 * needs such a prompt to have come first.
 */
using Mirror;
using Newtonsoft.Json;

/// <summary>
/// A seat of an online match. On the server it is the seat's IPlayer: a robot seat hands the
/// prompts to its NetworkAIBehaviour, a user's seat sends them to the owning client, whose taps
/// come back as commands; it also sends the game's events to its owner. On the client it hands
/// the events to the ClientNetworkManager's handler and waits for the user's taps like
/// HumanPlayer.
/// </summary>
public class NetworkPlayer : NetworkBehaviour, IPlayer, IGameEventHandler
{
    public PlayerData PlayerDataObject { get; set; }
    public ServerConnectData.TableType tableType;
    public PlayersState.State State = new PlayersState.State();

    public event System.Action Resigned;

    public bool IsWaitingForDice { get; private set; }
    public ValidPiecesData PiecesToChoose { get; private set; }

    private Game game;

    private IPlayer Robot => GetComponent<NetworkAIBehaviour>();
    /// <summary>
    /// Null when the active NetworkManager is not a ClientNetworkManager; every Target method then
    /// drops its event.
    /// </summary>
    private static IGameEventHandler Handler => (NetworkManager.singleton as ClientNetworkManager)?.GameEventHandler;

    public override bool OnSerialize(NetworkWriter writer, bool initialState)
    {
        // State goes first and the player data JSON second, which is the order OnDeserialize reads
        // them back. initialState is ignored, so every sync sends both in full.
        GeneratedNetworkCode._WriteState_PlayersState(writer, State);
        writer.WriteString(JsonConvert.SerializeObject(PlayerDataObject));
        return true;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        State = GeneratedNetworkCode._ReadState_PlayersState(reader);
        PlayerDataObject = JsonConvert.DeserializeObject<PlayerData>(reader.ReadString());
    }

    public void DoDice(Game game, int playerIndex)
    {
        this.game = game;
        // Robot is looked up with GetComponent on each access. A seat with a NetworkAIBehaviour
        // answers the prompt locally, with no network traffic.
        if (Robot != null)
        {
            Robot.DoDice(game, playerIndex);
            return;
        }
        var writer = new NetworkWriter();
        writer.WritePackedInt32(playerIndex);
        // Only the seat index is written, and TargetDoDice does not read it.
        SendToOwner(nameof(TargetDoDice), writer);
    }

    public void ChoosePiece(Game game, ValidPiecesData availablePieces)
    {
        this.game = game;
        if (Robot != null)
        {
            Robot.ChoosePiece(game, availablePieces);
            return;
        }
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteValidPiecesData_None(writer, availablePieces);
        SendToOwner(nameof(TargetChoosePiece), writer);
    }

    public void ActivePlayer(bool active)
    {
    }

    private void SendToOwner(string rpcName, NetworkWriter writer)
    {
        // If the owner is gone or not ready, the message is dropped with no retry.
        if (connectionToClient != null && connectionToClient.IsConnecedAndReady())
        {
            SendTargetRPCInternal(connectionToClient, rpcName, writer);
        }
    }

    private void TargetDoDice(NetworkReader reader)
    {
        // This flag lets ThrowDice send one command per prompt.
        IsWaitingForDice = true;
        if (Visualiser.instance != null)
        {
            Visualiser.instance.ShowDiceButton(ThrowDice);
        }
    }

    private void TargetChoosePiece(NetworkReader reader)
    {
        // A non-null PiecesToChoose is what allows MovePiece to send its command.
        PiecesToChoose = GeneratedNetworkCode._ReadValidPiecesData_None(reader);
        if (Visualiser.instance != null)
        {
            Visualiser.instance.MarkPieces(MovePiece, PiecesToChoose);
        }
    }

    public void ThrowDice()
    {
        if (!IsWaitingForDice)
        {
            return;
        }
        // The flag is cleared before sending, so a double tap sends only one command.
        IsWaitingForDice = false;
        SendCommandInternal(nameof(CmdThrowDice), new NetworkWriter());
    }

    public void MovePiece(int pieceIndex)
    {
        if (PiecesToChoose == null)
        {
            return;
        }
        // Cleared so that further taps are ignored until the next TargetChoosePiece. The index is
        // not checked against PiecesToChoose here.
        PiecesToChoose = null;
        var writer = new NetworkWriter();
        writer.WritePackedInt32(pieceIndex);
        SendCommandInternal(nameof(CmdMovePiece), writer);
    }

    /// <summary>
    /// Concedes the match: the server drops this seat from the game and counts it as resigned.
    /// </summary>
    public void Resign()
    {
        SendCommandInternal(nameof(CmdResign), new NetworkWriter());
    }

    private void CmdResign(NetworkReader reader)
    {
        // On the server this only raises the event; subscribers do the rest.
        Resigned?.Invoke();
    }

    private void CmdThrowDice(NetworkReader reader)
    {
        // Acts on the game stored by the last DoDice or ChoosePiece.
        game.ThrowDice(this);
    }

    private void CmdMovePiece(NetworkReader reader)
    {
        game.MovePiece(this, reader.ReadPackedInt32());
    }

    public void InitGameState(string gameInfoJson)
    {
        SendToOwner(nameof(TargetInitGameState), Text(gameInfoJson));
    }

    public void UpdateGameState(string gameinfoJson)
    {
        SendToOwner(nameof(TargetUpdateGameState), Text(gameinfoJson));
    }

    public void OnThrowDice(int playerIndex, int diceValue)
    {
        SendToOwner(nameof(TargetOnThrowDice), Numbers(playerIndex, diceValue));
    }

    public void OnCurrentPlayerChanged(int playerIndex)
    {
        SendToOwner(nameof(TargetOnCurrentPlayerChanged), Numbers(playerIndex));
    }

    public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty)
    {
        // The wire order is playerIndex, rank, teamCount, playerId, hasPenalty.
        // TargetOnPlayerFinishGame reads the fields in this order even though the handler takes
        // them in a different one.
        var writer = Numbers(playerIndex, rank, teamCount);
        writer.WritePackedUInt64(playerId);
        writer.WriteBoolean(hasPenalty);
        SendToOwner(nameof(TargetOnPlayerFinishGame), writer);
    }

    public void OnGameEnd(EndGameResultData endGameResult)
    {
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteEndGameResultData_None(writer, endGameResult);
        SendToOwner(nameof(TargetOnGameEnd), writer);
    }

    private static NetworkWriter Text(string text)
    {
        var writer = new NetworkWriter();
        writer.WriteString(text);
        return writer;
    }

    /// <summary>
    /// For example, Numbers(2, 5) writes two packed ints, 2 and then 5.
    /// </summary>
    private static NetworkWriter Numbers(params int[] numbers)
    {
        var writer = new NetworkWriter();
        foreach (int number in numbers)
        {
            writer.WritePackedInt32(number);
        }
        return writer;
    }

    private void TargetInitGameState(NetworkReader reader)
    {
        Handler?.InitGameState(reader.ReadString());
    }

    private void TargetUpdateGameState(NetworkReader reader)
    {
        Handler?.UpdateGameState(reader.ReadString());
    }

    private void TargetOnThrowDice(NetworkReader reader)
    {
        // C# evaluates arguments left to right, so the first read is playerIndex and the second is
        // diceValue, matching OnThrowDice.
        Handler?.OnThrowDice(reader.ReadPackedInt32(), reader.ReadPackedInt32());
    }

    private void TargetOnCurrentPlayerChanged(NetworkReader reader)
    {
        Handler?.OnCurrentPlayerChanged(reader.ReadPackedInt32());
    }

    private void TargetOnPlayerFinishGame(NetworkReader reader)
    {
        int playerIndex = reader.ReadPackedInt32();
        int rank = reader.ReadPackedInt32();
        int teamCount = reader.ReadPackedInt32();
        // The ulong read comes before the bool read, following the write order. When Handler is
        // null, ?. skips evaluating the arguments, so none of these reads run.
        Handler?.OnPlayerFinishGame(playerIndex, reader.ReadPackedUInt64(), rank, teamCount, reader.ReadBoolean());
    }

    private void TargetOnGameEnd(NetworkReader reader)
    {
        Handler?.OnGameEnd(GeneratedNetworkCode._ReadEndGameResultData_None(reader));
    }
}
