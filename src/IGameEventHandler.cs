/// <summary>
/// Receives game events: initial and updated state as JSON, dice throws, a player finishing with
/// rank and penalty flag, current-player changes and game end.
/// </summary>
public interface IGameEventHandler
{
    void InitGameState(string gameInfoJson);
    void UpdateGameState(string gameinfoJson);
    void OnThrowDice(int playerIndex, int diceValue);
    void OnGameEnd(EndGameResultData endGameResult);
    void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty);
    void OnCurrentPlayerChanged(int playerIndex);
}
