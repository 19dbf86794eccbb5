/*
 * Implements stricter movement rules for a Mensch-style variant on the shared Game base. Every
 * move path places a piece only on an empty cell or on a single enemy that it captures, so pieces
 * never stack. MovePieceInternal uses the same StepCount ranges as the Ludo rules (-1 off board,
 * then lap, then end row) and the same check flag for legality tests without changes. No capture
 * here sets state.CurrentPlayerHasReward. CheckWinner requires each of four end-row cells to be
 * filled.
 */
using System;

public class MenschGame : Game
{
    public MenschGame(Board.BoardType type, IPlayer[] players, IGameEventHandler handler, IGameTimeoutController timeoutController = null) : base(type, players, handler, timeoutController)
    {
    }

    public MenschGame(PersistentBoardData savedData, IGameEventHandler handler) : base(savedData, handler)
    {
    }

    public MenschGame(PersistentBoardData savedData, IGameEventHandler handler, int[] diceSequence) : base(savedData, handler, diceSequence)
    {
    }

    /// <summary>
    /// Wins only when end-row cells 0 through 3 each hold a piece. The loop checks four cells
    /// regardless of EndRowMaximumNumberOfCells.
    /// </summary>
    public override bool CheckWinner(Piece piece)
    {
        int playerIndex = piece.PlayerIndex;

        for (int i = 0; i < 4; i++)
        {
            if (board.GetEndRow(playerIndex, i).StackedPieces.Count == 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same contract as the Ludo version: returns legality, and changes the board and StepCount
    /// only when check is false.
    /// </summary>
    protected override bool MovePieceInternal(int playerIndex, int pieceIndex, int moveCount, bool check = false)
    {
        Piece piece = Pieces[playerIndex][pieceIndex];

        int newStepCount = piece.StepCount + moveCount;

        // normal walking across the lap
        if (piece.StepCount >= 0 && piece.StepCount < board.LapLength)
        {
            int fieldIndex = board.GetIndexInLap(piece, 0);

            // normal walking, still across the lap
            if (newStepCount < board.LapLength)
            {
                int newFieldIndex = board.GetIndexInLap(piece, moveCount);
                Board.LapCell lc = board.GetLapField(newFieldIndex);

                // no other player piece on newFieldIndex
                if (lc.StackedPieces.Count == 0)
                {
                    if (check == false)
                    {
                        board.RemoveLapField(piece, fieldIndex);
                        board.SetLapField(piece, newFieldIndex);
                        piece.StepCount += moveCount;
                    }

                    return true;
                }
                // other player piece on newFieldIndex
                else if (piece.GroupNumber != lc.StackedPieces[0].GroupNumber && lc.StackedPieces[0].StepCount > 0)
                {
                    if (check == false)
                    {
                        // Both calls index StackedPieces[0], so the captured piece is sent home
                        // before it is removed from the target cell.
                        board.ReturnPieceToStartLapField(lc.StackedPieces[0]);
                        board.RemoveLapField(lc.StackedPieces[0], newFieldIndex);

                        board.RemoveLapField(piece, fieldIndex);
                        board.SetLapField(piece, newFieldIndex);
                        piece.StepCount += moveCount;
                    }

                    return true;
                }
                // cant stack pieces here
                else
                {
                    return false;
                }
            }
            // continue to end row
            else if (newStepCount < board.LapLength + board.EndRowMaximumNumberOfCells)
            {
                // walk into the end row
                if (board.GetEndRow(piece.PlayerIndex, (newStepCount - board.LapLength)).StackedPieces.Count == 0)
                {
                    if (check == false)
                    {
                        board.RemoveLapField(piece, fieldIndex);
                        board.SetEndLapField(piece, (newStepCount - board.LapLength));
                        piece.StepCount += moveCount;
                    }

                    return true;
                }
                // another piece blocks the end row
                else
                {
                    return false;
                }
            }
            // cannot continue, can't walk over end of end row
            else
            {
                return false;
            }
        }
        // end row. When end row only has 2 fields, then indices 2 and 3 are irrelevant
        else if (piece.StepCount >= board.LapLength && (newStepCount - board.LapLength) < board.EndRowMaximumNumberOfCells)
        {
            // Moving within the end row also needs an empty destination cell; for example, a piece
            // on cell 1 rolling 2 is refused if cell 3 is taken.
            if (board.GetEndRow(piece.PlayerIndex, (newStepCount - board.LapLength)).StackedPieces.Count == 0)
            {
                if (check == false)
                {
                    board.RemoveSetEndlapField(piece, piece.StepCount - board.LapLength);
                    board.SetEndLapField(piece, (newStepCount - board.LapLength));
                    piece.StepCount += moveCount;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (piece.StepCount == -1)
        {
            // A roll of exactly 6 is needed to enter the board.
            if (moveCount == 6)
            {
                int boardIndex = Board.GetBoardIndex(board.Type, players.Length, playerIndex);
                int startFieldIndex = board.GetStartFieldIndex(boardIndex);

                Board.LapCell lc = board.GetLapField(startFieldIndex);

                // brining a new piece to the board
                if (lc.StackedPieces.Count == 0)
                {
                    if (check == false)
                    {
                        board.BringPieceToStartLapField(piece);
                    }

                    return true;
                }
                // board startfield cell has an enemy piece on it
                else if (lc.StackedPieces[0].GroupNumber != piece.GroupNumber)
                {
                    if (check == false)
                    {
                        board.ReturnPieceToStartLapField(lc.StackedPieces[0]);
                        board.RemoveLapField(lc.StackedPieces[0], startFieldIndex);

                        board.BringPieceToStartLapField(piece);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Any other StepCount, such as below -1, cannot move.
            return false;
        }
    }
}
