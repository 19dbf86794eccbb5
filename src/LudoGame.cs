/*
 * Implements the movement and win rules of a Ludo-style variant on top of the shared Game base,
 * which supplies board, Pieces, players and state. MovePieceInternal reads the piece's StepCount
 * to find where it stands: -1 is off the board, 0 to LapLength-1 is on the shared lap, and
 * LapLength onward is in its own end row. With check set, it only reports whether the move is
 * legal. Otherwise it updates the board cells and StepCount together and may grant an extra turn
 * through state.CurrentPlayerHasReward. Pieces may stack on lap and end-row cells, and CheckWinner
 * looks only at the last end-row cell.
 */
using System;

public class LudoGame : Game
{
    public LudoGame(Board.BoardType type, IPlayer[] players, IGameEventHandler handler, IGameTimeoutController timeoutController = null) : base(type, players, handler, timeoutController)
    {
    }

    public LudoGame(PersistentBoardData savedData, IGameEventHandler handler) : base(savedData, handler)
    {
    }

    /// <summary>
    /// The constructors only forward to Game; this overload passes diceSequence through unchanged.
    /// </summary>
    public LudoGame(PersistentBoardData savedData, IGameEventHandler handler, int[] diceSequence) : base(savedData, handler, diceSequence)
    {
    }

    /// <summary>
    /// Returns true once the player's final end-row cell (index EndRowMaximumNumberOfCells - 1)
    /// holds four or more pieces; pieces resting on earlier end-row cells don't count. The piece
    /// argument only supplies the player index.
    /// </summary>
    public override bool CheckWinner(Piece piece)
    {
        int playerIndex = piece.PlayerIndex;

        Board.LapCell endRow = board.GetEndRow(playerIndex, board.EndRowMaximumNumberOfCells - 1);

        if (endRow.StackedPieces.Count < 4)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Moves the given piece by moveCount, or with check true only tests the move. The return value
    /// means legal in both modes, and nothing changes when check is true. Branches follow the
    /// current StepCount: lap, end row, or off-board (-1); any other value is refused.
    /// </summary>
    protected override bool MovePieceInternal(int playerIndex, int pieceIndex, int moveCount, bool check = false)
    {
        Piece piece = Pieces[playerIndex][pieceIndex];

        // Example with an illustrative LapLength of 40 and four end-row cells: a piece at step 38
        // rolling 3 reaches 41, which is end-row cell 1.
        int newStepCount = piece.StepCount + moveCount;

        // normal walking across the lap
        if (piece.StepCount >= 0 && piece.StepCount < board.LapLength)
        {
            // The current lap cell, needed to unregister the piece before it is placed elsewhere.
            int fieldIndex = board.GetIndexInLap(piece, 0);

            // normal walking, still across the lap
            if (newStepCount < board.LapLength)
            {
                // GetIndexInLap takes an offset from the piece's own position, so moveCount, not
                // newStepCount, selects the target cell.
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
                // one or more other player pieces on newFieldIndex, and newFieldIndex is locked for this player
                else if (lc.LapCellType == Board.LapCellType.Locked && lc.StackedPieces[0].GroupNumber != piece.GroupNumber && lc.StackedPieces.Count >= 2)
                {
                    return false;
                }
                // not stackable
                else
                {
                    if (check == false)
                    {
                        // A locked cell reaches here only with a friendly stack or a single enemy
                        // piece, so it shares the normal handling.
                        switch (lc.LapCellType)
                        {
                            case Board.LapCellType.Normal:
                            case Board.LapCellType.Locked:
                                // friendly piece
                                if (lc.StackedPieces[0].GroupNumber == piece.GroupNumber)
                                {
                                    board.RemoveLapField(piece, fieldIndex);
                                    board.SetLapField(piece, newFieldIndex);
                                    piece.StepCount += moveCount;
                                }
                                // enemy piece
                                else
                                {
                                    // Only StackedPieces[0] is sent home. Both calls index
                                    // StackedPieces[0], so it is returned to start before it is
                                    // removed from the target cell.
                                    board.ReturnPieceToStartLapField(lc.StackedPieces[0]);
                                    board.RemoveLapField(lc.StackedPieces[0], newFieldIndex);

                                    board.RemoveLapField(piece, fieldIndex);
                                    board.SetLapField(piece, newFieldIndex);
                                    piece.StepCount += moveCount;

                                    // A capture grants the current player an extra turn.
                                    state.CurrentPlayerHasReward = true;
                                }
                                break;

                            // On a safe cell the mover joins whatever is there, friendly or not,
                            // and nothing is captured.
                            case Board.LapCellType.Safe:
                                board.RemoveLapField(piece, fieldIndex);
                                board.SetLapField(piece, newFieldIndex);
                                piece.StepCount += moveCount;
                                break;

                            default:
                                throw new Exception("invalid data - lapCell Type can only be safe, normal or locked");
                        }
                    }

                    return true;
                }
            }
            // continue to end row
            else if (newStepCount < board.LapLength + board.EndRowMaximumNumberOfCells)
            {
                if (check == false)
                {
                    board.RemoveLapField(piece, fieldIndex);
                    board.SetEndLapField(piece, (newStepCount - board.LapLength));

                    piece.StepCount += moveCount;

                    // must be 3, 0 based end row
                    if (piece.StepCount == board.LapLength + board.EndRowMaximumNumberOfCells - 1 && board.GetEndRow(playerIndex, board.EndRowMaximumNumberOfCells - 1).StackedPieces.Count < 4)
                    {
                        // Arriving exactly on the last end row cell earns a bonus turn, except for the
                        // fourth piece, whose arrival wins.
                        state.CurrentPlayerHasReward = true;
                    }
                }

                return true;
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
            if (check == false)
            {
                // The old end-row index is StepCount - LapLength, computed before StepCount is
                // advanced below.
                board.RemoveSetEndlapField(piece, piece.StepCount - board.LapLength);
                board.SetEndLapField(piece, (newStepCount - board.LapLength));

                piece.StepCount += moveCount;

                // must be 3, 0 based end row
                if (piece.StepCount == board.LapLength + board.EndRowMaximumNumberOfCells - 1 && board.GetEndRow(playerIndex, board.EndRowMaximumNumberOfCells - 1).StackedPieces.Count < 4)
                {
                    state.CurrentPlayerHasReward = true;
                }
            }

            return true;
        }
        else if (piece.StepCount == -1)
        {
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
                // board startfield cell has pieces on it
                else
                {
                    if (check == false)
                    {
                        // A normal start field allows friendly stacking or captures enemies; a
                        // safe one lets the piece join any stack.
                        switch (lc.LapCellType)
                        {
                            case Board.LapCellType.Normal:
                                // friendly piece
                                if (lc.StackedPieces[0].GroupNumber == piece.GroupNumber)
                                {
                                    board.BringPieceToStartLapField(piece);
                                }
                                // enemy piece
                                else
                                {
                                    // An enemy stack on a normal start field is sent home
                                    // entirely. The loop walks from the last stacked piece down,
                                    // so if removal shrinks the list, the indices still to visit
                                    // stay valid.
                                    for (int i = lc.StackedPieces.Count; i > 0; i--)
                                    {
                                        board.ReturnPieceToStartLapField(lc.StackedPieces[i - 1]);
                                        board.RemoveLapField(lc.StackedPieces[i - 1], startFieldIndex);
                                    }

                                    board.BringPieceToStartLapField(piece);

                                    // Capturing on the start field also earns an extra turn.
                                    state.CurrentPlayerHasReward = true;
                                }
                                break;

                            case Board.LapCellType.Safe:
                                board.BringPieceToStartLapField(piece);
                                break;
                        }
                    }

                    return true;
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
