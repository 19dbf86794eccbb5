/// <summary>
/// A seat played on this device: the game's prompt waits here until the player taps the dice or a
/// marked piece.
/// </summary>
public class HumanPlayer : Player
{
    /// <summary>
    /// The game from the latest prompt, which ThrowDice and MovePiece answer to.
    /// </summary>
    private Game game;
    public bool IsWaitingForDice { get; private set; }
    public ValidPiecesData PiecesToChoose { get; private set; }

    public HumanPlayer(ulong id, string name) : base(id, name, PlayerType.Human)
    {
    }

    public override void DoDice(Game game, int playerIndex)
    {
        this.game = game;
        // This is set before the button shows and cleared by ThrowDice, so only the first tap
        // throws.
        IsWaitingForDice = true;
        // Without a Visualiser nothing is shown, but the prompt still waits for ThrowDice.
        if (Visualiser.instance != null)
        {
            Visualiser.instance.ShowDiceButton(ThrowDice);
        }
    }

    public override void ChoosePiece(Game game, ValidPiecesData availablePieces)
    {
        this.game = game;
        PiecesToChoose = availablePieces;
        if (Visualiser.instance != null)
        {
            Visualiser.instance.MarkPieces(MovePiece, availablePieces);
        }
    }

    public void ThrowDice()
    {
        if (!IsWaitingForDice)
        {
            return;
        }
        // The flag is cleared before the game is called, so a repeated tap during that call
        // returns early.
        IsWaitingForDice = false;
        game.ThrowDice(this);
    }

    public void MovePiece(int pieceIndex)
    {
        // Null when no choice is pending, so a second tap is ignored.
        if (PiecesToChoose == null)
        {
            return;
        }
        PiecesToChoose = null;
        game.MovePiece(this, pieceIndex);
    }
}
