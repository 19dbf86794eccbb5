using UnityEngine;

/// <summary>
/// The debug test game's plain view: it writes each event of the game to the log.
/// </summary>
public class TestGameVisualiser : MonoBehaviour, IGameEventHandler
{
    public void InitGameState(string gameInfoJson)
    {
        Debug.Log("Test game: started");
    }

    public void UpdateGameState(string gameinfoJson)
    {
    }

    public void OnThrowDice(int playerIndex, int diceValue)
    {
        Debug.Log("Test game: player " + playerIndex + " throws " + diceValue);
    }

    public void OnGameEnd(EndGameResultData endGameResult)
    {
        Debug.Log("Test game: ended");
    }

    public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty)
    {
        Debug.Log("Test game: player " + playerIndex + " finishes " + rank);
    }

    public void OnCurrentPlayerChanged(int playerIndex)
    {
    }
}
