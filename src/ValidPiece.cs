/// <summary>
/// A candidate piece's index, id, board position and type; ValidPiecesData bundles candidates with
/// player and dice.
/// </summary>
public class ValidPiece
{

    public int Index;
    public int Id;
    public int Position;
    public Piece.PositionType PositionsType;
}

public class ValidPiecesData
{
    public int PlayerIndex;
    public int DiceNumber;
    public ValidPiece[] PiecesData;
}
