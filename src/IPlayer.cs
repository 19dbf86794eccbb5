/// <summary>
/// A participant asked to throw dice or choose a piece, which can be marked active and carries its
/// PlayerData.
/// </summary>
public interface IPlayer
{
    void DoDice(Game game, int playerIndex);
    void ChoosePiece(Game game, ValidPiecesData availablePieces);
    void ActivePlayer(bool active);
    PlayerData PlayerDataObject { get; set; }
}
