/// <summary>
/// A player's piece: its identity, owner, team group and progress. MakePiece builds four per
/// player, with PeiceId i*4+j unique per game (player 2's last piece is 11). PlayerIndex is the
/// player's array position, and StepCount starts at -1.
/// </summary>
public class Piece
{
    public enum PositionType
    {
        Start,
        Lap,
        End
    }
    
    public int PeiceId;
    public ulong PlayerId;
    public int GroupNumber;
    public int PlayerIndex;
    private int m_StepCount = -1;

    public int StepCount
    {
        get => m_StepCount;
        set => m_StepCount = value;
    }

    private Piece()
    {
    }

    public static Piece[][] MakePiece(Board.BoardType boardType, IPlayer[] players)
    {
        return MakePiecesInternal(players, boardType);
    }

    private static Piece[][] MakePiecesInternal(IPlayer[] players, Board.BoardType boardType)
    {
        Piece[][] pieces = new Piece[players.Length][];
        for (int i = 0; i < players.Length; i++)
        {
            pieces[i] = new Piece[4];
            for (int j = 0; j < 4; j++)
            {
                pieces[i][j] = new Piece
                {
                    PlayerId = players[i].PlayerDataObject.id,
                    PlayerIndex = i,
                    GroupNumber = players[i].PlayerDataObject.GroupNumber,
                    PeiceId = i * 4 + j
                };
            }
        }

        return pieces;
    }

    /// <summary>
    /// -1 is Start, a count below the lap length is Lap, and anything else is End; with lap length
    /// 51, step 50 is Lap and 51 is End.
    /// </summary>
    public static PositionType GetPositionType(Piece piece, int boardLapLength)
    {
        PositionType type;
        if (piece.StepCount == -1)
        {
            type = PositionType.Start;
        }
        else
        {
            if (piece.StepCount < boardLapLength)
            {
                type = PositionType.Lap;
            }
            else
            {
                type = PositionType.End;
            }
        }

        return type;
    }
}
