/// <summary>
/// Base of the offline seats; PlayerDataObject is ready as soon as the seat is made, so a launcher
/// can set its GroupNumber.
/// </summary>
public abstract class Player : IPlayer
{
    public enum PlayerType
    {
        Human,
        Ai
    }

    public PlayerData PlayerDataObject { get; set; }

    protected Player(ulong id, string name, PlayerType type)
    {
        PlayerDataObject = new PlayerData { id = id, name = name, PlayerType = type };
    }

    public abstract void DoDice(Game game, int playerIndex);
    public abstract void ChoosePiece(Game game, ValidPiecesData availablePieces);

    public virtual void ActivePlayer(bool active)
    {
    }
}
