/*
 * Chooses which movable piece a computer player should move by scoring each candidate and
 * returning the Index of a top scorer. DecideBestMove wraps each ValidPiece in an AiPiece that
 * carries the step count from the board snapshot. It then adjusts weight for leaving start,
 * reaching the end row, hitting an enemy and safe cells, and on Hard for the change in danger.
 * Most bonuses apply with a 9 in 10 chance. All helpers share three board lookups that
 * InitBoardInfos fills on first use.
 */
using System.Linq;
using UnityEngine;

public class AiBehaviour
{
    /// <summary>
    /// Candidate wrapper: Weight is the running score, and StepCount is the progress copied from
    /// the matching snapshot Piece, -1 while in start.
    /// </summary>
    public class AiPiece : ValidPiece
    {
        public float Weight;
        public int StepCount;
        
        public AiPiece(int id, int index, int stepCount, int position, Piece.PositionType positionType)
        {
            Id = id;
            Index = index;
            Position = position;
            PositionsType = positionType;
            Weight = 0;
            StepCount = stepCount;
        }
    }

    public  enum DifficultyLevel
    {
        Easy,
        Normal,
        Hard
    }

    /// <summary>
    /// Filled once by InitBoardInfos and never reset, so an instance keeps the values of the first
    /// board type it sees.
    /// </summary>
    private int lapLength;
    private int boardLength;
    private int[] startingPositions;
    /// <summary>
    /// Danger multipliers used on Hard: 5 normally, 2.5 when the move also counts as a reward.
    /// </summary>
    private const float ZARIB_KHATAR = 5;
    private const float ZARIB_KHATAR_WITH_REWARD = 2.5f;

    /// <summary>
    /// Precondition: piecesData is non-empty and each Id matches a PeiceId in boardInfo.pieces, or
    /// First or Max throws. The result is a candidate's Index, not its array position.
    /// </summary>
    public int DecideBestMove(Board.BoardInfo boardInfo, ValidPiece[] piecesData, int dice, DifficultyLevel difficultyLevel)
    {
        InitBoardInfos(boardInfo);
        AiPiece[] pieces = new AiPiece[piecesData.Length];
        for (int i = 0; i < piecesData.Length; i++)
        {
            pieces[i] = new AiPiece(piecesData[i].Id, piecesData[i].Index,  
                boardInfo.pieces.First(q => q.PeiceId == piecesData[i].Id).StepCount,
            piecesData[i].Position, 
                piecesData[i].PositionsType);
        }

        // Normal and Hard sort by progress and give each candidate its rank as base weight, so
        // step counts 12, -1, 30 start at 1, 0, 2; Easy leaves all at 0.
        if (difficultyLevel != DifficultyLevel.Easy)
        {
            pieces = pieces.OrderBy(q => q.StepCount).ToArray();
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i].Weight += i;
            }
        }

        foreach (var piece in pieces)
        {
            // The three cases exclude each other: a start piece with a 6 gets +10, and a move into
            // the end row gets +20. Only other pieces reach the hit and safety checks.
            if (dice == 6 && piece.PositionsType == Piece.PositionType.Start)
            {
                // Random.Range with ints excludes the upper bound, so 0 to 9 is drawn and the
                // bonus lands 9 times in 10.
                if (Random.Range(0, 10) < 9)
                    piece.Weight += 10;
            }
            else if (isNextInEnd(boardInfo, piece, dice))
            {
                if (Random.Range(0, 10) < 9)
                    piece.Weight += 20;
            }
            else
            {
                if (difficultyLevel != DifficultyLevel.Easy)
                {
                    if (CanHitEnemyPiece(boardInfo, piece, dice, out var _))
                    {
                        if (Random.Range(0, 10) < 9)
                            piece.Weight += 30;
                    }

                    if (IsInSafeCell(boardInfo, piece.Position) && piece.StepCount > 0)
                    {
                        if (Random.Range(0, 10) < 9)
                            piece.Weight -= 5;
                    }

                    // The target cell wraps around the board: on 52 cells, position 50 plus 4
                    // gives cell 2.
                    int nextPos = (piece.Position + dice) % boardLength;
                    if (IsInSafeCell(boardInfo, nextPos))
                    {
                        if (Random.Range(0, 10) < 9)
                            piece.Weight += 5;
                    }
                }

                if (difficultyLevel == DifficultyLevel.Hard)
                {
                    // is position danger 
                    bool hitEnemy = dice == 6;

                    if (boardInfo.BoardType == Board.BoardType.Players4Ludo ||
                        boardInfo.BoardType == Board.BoardType.Players6Ludo)
                    {
                        hitEnemy |= CanHitEnemyPiece(boardInfo, piece, dice, out var _ );
                    }

                    // The weight drops by the rise in danger: from 0 to 2 without a reward gives
                    // -10, and from 1 to 0 gives +5.
                    var dangerCurrentPosition = CalculatePositionDanger(boardInfo, piece.Position, piece);
                    var dangerNextPosition = CalculatePositionDanger(boardInfo, (piece.Position + dice) % boardLength, piece);
                    if (hitEnemy)
                    {
                        piece.Weight -= (dangerNextPosition - dangerCurrentPosition) * ZARIB_KHATAR_WITH_REWARD;
                    }
                    else
                    {
                        piece.Weight -= (dangerNextPosition - dangerCurrentPosition) * ZARIB_KHATAR;
                    }
                }
            }
        }

        float maxWeighted = pieces.Max(q => q.Weight);
        var outs = pieces.Where(q => q.Weight == maxWeighted).ToList();
        return outs[Random.Range(0, outs.Count)].Index;
    }

    /// <summary>
    /// Returns 0 on a safe cell. Otherwise, for each of the six cells behind position, it counts
    /// each enemy group with a lap piece there once. One group on two cells adds 2, but two of its
    /// pieces on one cell add 1.
    /// </summary>
    private float CalculatePositionDanger(Board.BoardInfo boardInfo, int position, AiPiece piece)
    {
        float danger = 0;

        if (IsInSafeCell(boardInfo, position))
        {
            return 0;
        }
        var group = boardInfo.pieces.First(q => q.PeiceId == piece.Id).GroupNumber;
        for (int i = 1; i < 7; i++)
        {
            var lookingPosition = (position - i + boardLength) % boardLength;
            var canHitGroup = new System.Collections.Generic.List<int>();
            for (int j = 0; j < boardInfo.pieces.Length; j++)
            {
                if (boardInfo.pieces[j].StepCount == -1)
                    continue;

                if (boardInfo.pieces[j].StepCount > lapLength)
                    continue;
                
                // A piece's cell is its seat's starting cell plus its steps, wrapped.
                // pieces.Length/4 is the player count when players hold four pieces each, as
                // MakePiece builds them.
                var pos = (startingPositions[Board.GetBoardIndex(boardInfo.BoardType,
                               boardInfo.pieces.Length/4, boardInfo.pieces[j].PlayerIndex)] + boardInfo.pieces[j].StepCount) % boardLength;
                
                if (boardInfo.pieces[j].StepCount > (lapLength - 6))
                {
                    var endFirst= (startingPositions[Board.GetBoardIndex(boardInfo.BoardType,
                                       boardInfo.pieces.Length/4, boardInfo.pieces[j].PlayerIndex)]
                                  - startingPositions[0]);

                    System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
                    for (int k = 0; k < 6; k++)
                    {
                        list.Add(endFirst + k);
                    }
                    if (list.Contains(pos))
                        continue;
                }

                if (lookingPosition == pos && group != boardInfo.pieces[j].GroupNumber && !canHitGroup.Contains(boardInfo.pieces[j].GroupNumber))
                {
                    canHitGroup.Add(boardInfo.pieces[j].GroupNumber);
                    danger++;
                }
            }
        }

        return danger;
    }

    /// <summary>
    /// Moves whose step total reaches lapLength give false, as do safe targets. Own-group pieces,
    /// including the moving piece, never count as enemies.
    /// </summary>
    public bool CanHitEnemyPiece(Board.BoardInfo boardInfo, ValidPiece piece, int dice, out int? enemyPlayerIndex)
    {
        enemyPlayerIndex = null;
        InitBoardInfos(boardInfo);
        var wantToGo = boardInfo.pieces.First(q => q.PeiceId == piece.Id).StepCount + dice;
        var myGroup = boardInfo.pieces.First(q => q.PeiceId == piece.Id).GroupNumber;
        if (wantToGo < lapLength)
        {
            var wantToGoPos = (piece.Position + dice) % boardLength;
            if (IsInSafeCell(boardInfo,wantToGoPos))
            {
                return false;
            }
            for (int i = 0; i < boardInfo.pieces.Length; i++)
            {
                if (boardInfo.pieces[i].StepCount == -1)
                    continue;

                if (boardInfo.pieces[i].StepCount > lapLength)
                    continue;

                var pos = (startingPositions[Board.GetBoardIndex(boardInfo.BoardType,
                               boardInfo.pieces.Length/4, boardInfo.pieces[i].PlayerIndex)] + boardInfo.pieces[i].StepCount) % boardLength;
                if (wantToGoPos == pos && myGroup != boardInfo.pieces[i].GroupNumber)
                {
                    enemyPlayerIndex = boardInfo.pieces[i].PlayerIndex;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True when a lap piece's new total lands strictly inside its end row: on Players4Ludo (lap
    /// 51, 6 cells) totals 52 to 56 qualify, so step 48 with dice 5 does and dice 3 does not.
    /// </summary>
    private bool isNextInEnd(Board.BoardInfo boardInfo, AiPiece piece, int dice)
    {
        InitBoardInfos(boardInfo);
        var position = boardInfo.pieces.First(q => q.PeiceId == piece.Id).StepCount;
        if (piece.PositionsType == Piece.PositionType.Lap
            && position + dice > lapLength
            && position + dice < lapLength + Board.GetEndMaximumNumberOfCells(boardInfo.BoardType))
            return true;
        return false;
    }

    private bool IsInSafeCell(Board.BoardInfo boardInfo, int boardPosition)
    {
        var safeCells = Board.GetSafeCells(boardInfo.BoardType);
        if (safeCells != null && safeCells.Contains(boardPosition))
        {
            return true;
        }
        return false;
    }
    
    private void InitBoardInfos(Board.BoardInfo boardInfo)
    {
        if (lapLength <= 0)
            lapLength = Board.GetLapLength(boardInfo.BoardType);
        if (boardLength <= 0)
            boardLength = Board.GetBoardLength(boardInfo.BoardType);
        if (startingPositions == null)
            startingPositions = Board.GetStartingPositions(boardInfo.BoardType);
    }
}
