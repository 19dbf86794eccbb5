/// <summary>
/// Starts per-player timeouts for the dice and piece-choice steps, and stops all of them at once.
/// </summary>
public interface IGameTimeoutController
{
    void StartDoDice(IPlayer player, Game game, int playerIndex);
    void StartChoosePiece(IPlayer player, int playerIndex, Game game, ValidPiecesData availablePieces);
    void StopAllTimeouts();
}
