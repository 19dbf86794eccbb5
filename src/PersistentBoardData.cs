using System.Linq;

/// <summary>
/// What a saved offline game keeps: the board, every piece, the seats and the turn state.
/// </summary>
public class PersistentBoardData
{
    public Board.BoardType boardTypePersistentData;
    public GameLauncher.GroupMode groupModePersistentData;
    public PlayerData[] playersPersistentData;
    public Game.GameState statePersistentData;
    public Piece[][] PiecesPersistentData;

    public static PlayerData[] ConvertPlayerToPlayerData(IPlayer[] players)
    {
        return players.Select(p => p.PlayerDataObject).ToArray();
    }

    public static IPlayer[] ConvertPlayerDataToPlayer(PlayerData[] playersData)
    {
        return playersData.Select(data =>
        {
            IPlayer player = data.PlayerType == Player.PlayerType.Human ? new HumanPlayer(data.id, data.name) : (IPlayer)new AIPlayer(data.id, data.name);
            player.PlayerDataObject = data;
            return player;
        }).ToArray();
    }
}
