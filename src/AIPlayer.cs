/*
 * Each turn action starts a coroutine on the shared CoroutineManager and returns at once; the game
 * hears of the throw or the chosen piece only after a random pause.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A robot seat: throws after a short pause and picks its move with AiBehaviour.
/// </summary>
public class AIPlayer : Player
{
    public AiBehaviour.DifficultyLevel difficultyLevel = AiBehaviour.DifficultyLevel.Normal;
    private AiBehaviour myAi = new AiBehaviour();

    public AIPlayer(ulong id, string name) : base(id, name, PlayerType.Ai)
    {
    }

    public override void DoDice(Game game, int playerIndex)
    {
        CoroutineManager.Instance.StartCoroutine(_DoDice());

        IEnumerator _DoDice()
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 0.7f));
            game.ThrowDice(this);
        }
    }

    public override void ChoosePiece(Game game, ValidPiecesData availablePieces)
    {
        CoroutineManager.Instance.StartCoroutine(_ChoosePiece());

        IEnumerator _ChoosePiece()
        {
            yield return new WaitForSeconds(Random.Range(1.2f, 2.3f));
            // The board is read after the pause, so the choice uses the state at move time and the
            // seat's difficulty level.
            var piece = myAi.DecideBestMove(game.GetboardInfo(), availablePieces.PiecesData, availablePieces.DiceNumber, difficultyLevel);
            game.MovePiece(this, piece);
        }
    }
}
