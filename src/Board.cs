/*
 * Models one game's board: a circular lap of cells, per-seat end rows and four-slot start rows.
 * Cell counts, safe squares and seat starting cells are chosen by BoardType. Players are addressed
 * by play-order index, and GetBoardIndex turns that into a seat for the per-seat arrays. A piece's
 * StepCount places it: -1 in the start row, below LapLength on the lap, beyond that in the end
 * row. Static lookups give the same per-type numbers without an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Board
{
    [Serializable]
    public class BoardInfo
    {
        public BoardType BoardType;
        public int[] ActivePlayersIndex;
        public Piece[] pieces;
    }

    public enum LapCellType
    {
        Normal,
        Safe,
        Locked,
    }

    public enum BoardType
    {
        Players4Classic = 0,
        Players6Classic = 1,
        Players4Ludo = 2,
        Players6Ludo = 3,
    }

    public BoardType Type { get; private set; }
    private int[] SafeSquares;

    private int MaxPlayerCount;
    private int PlayerCount;
    private int WhiteField;
    private LapCell[] Lap;
    private int[] StartFields;

    private LapCell[][] EndRow;
    private Piece[][] StartRow;

    /// <summary>
    /// Steps a piece takes on the lap before its end row: all 40 or 48 cells on classic boards, and
    /// one fewer than the 52 or 78 cells on Ludo boards (51 or 77). This matches GetLapLength.
    /// </summary>
    public int LapLength
    {
        get
        {
            switch (Type)
            {
                case BoardType.Players4Classic:
                case BoardType.Players6Classic:
                    return Lap.Length;
                case BoardType.Players4Ludo:
                case BoardType.Players6Ludo:
                    return Lap.Length - 1;
            }

            return Lap.Length;
        }
    }

    public int EndRowMaximumNumberOfCells { get; private set; }

    public static int GetMaxPlayerCount(BoardType type)
    {
        switch (type)
        {
            case BoardType.Players4Classic:
            case BoardType.Players4Ludo:
                return 4;
            case BoardType.Players6Classic:
            case BoardType.Players6Ludo:
                return 6;
            default:
                throw new Exception("Invalid Bord Type");
        }
    }

    public static string GetBoardTypeName(BoardType type)
    {
        switch (type)
        {
            case BoardType.Players4Classic:
            case BoardType.Players6Classic:
                return "classic";
            case BoardType.Players4Ludo:
            case BoardType.Players6Ludo:
                return "modern";
            default:
                throw new Exception("Invalid Bord Type");
        }
    }

    /// <summary>
    /// Mode is compared case-insensitively; a count other than 4 or 6, or a mode other than modern
    /// or classic, throws.
    /// </summary>
    public static BoardType GetBoardType(int maxPlayerCount, string mode)
    {
        mode = mode.ToLower();
        switch (maxPlayerCount)
        {
            case 4:
                if (mode == "modern")
                    return BoardType.Players4Ludo;
                if (mode == "classic")
                    return BoardType.Players4Classic;
                break;
            case 6:
                if (mode == "modern")
                    return BoardType.Players6Ludo;
                if (mode == "classic")
                    return BoardType.Players6Classic;
                break;
        }

        throw new Exception("invalid input on GetBoardType()");
    }

    /// <summary>
    /// The switch sets WhiteField and EndRowMaximumNumberOfCells, which CalcStartFields and
    /// MakeEndRows read, so those calls must stay after it. PlayerCount is kept only for mapping
    /// player indices to seats.
    /// </summary>
    public Board(BoardType type, int playerCount)
    {
        Type = type;
        PlayerCount = playerCount;
        MaxPlayerCount = GetMaxPlayerCount(type);
        switch (type)
        {
            case BoardType.Players4Classic:
                WhiteField = 10;
                EndRowMaximumNumberOfCells = 4;
                Lap = new LapCell[40];
                InstantiateTheBoardField(40);
                break;
            case BoardType.Players6Classic:
                WhiteField = 8;
                EndRowMaximumNumberOfCells = 4;
                Lap = new LapCell[48];
                InstantiateTheBoardField(48);
                break;
            case BoardType.Players4Ludo:
                WhiteField = 13;
                EndRowMaximumNumberOfCells = 6;
                Lap = new LapCell[52];
                // Must equal the table GetSafeCells returns, since AiBehaviour reads safety from
                // that one.
                SafeSquares = new[]
                {
                    1, 9, 14, 22, 27, 35, 40, 48
                };
                InstantiateTheBoardField(52, SafeSquares);
                break;
            case BoardType.Players6Ludo:
                WhiteField = 13;
                EndRowMaximumNumberOfCells = 6;
                Lap = new LapCell[78];
                SafeSquares = new[]
                {
                    1, 9, 14, 22, 27, 35, 40, 48, 53, 61, 66, 74
                };
                InstantiateTheBoardField(78, SafeSquares);
                break;
            default:
                throw new Exception("invalid data - board type in board class");
        }

        CalcStartFields();
        MakeEndRows();
        MakeStartRows();
    }

    /// <summary>
    /// Each lap slot gets its own cell, then the listed indices are marked Safe; classic boards
    /// pass none.
    /// </summary>
    private void InstantiateTheBoardField(int length, int[] safeSquares = null)
    {
        for (int i = 0; i < length; i++)
        {
            Lap[i] = new LapCell();
        }

        if (safeSquares != null)
        {
            for (int i = 0; i < safeSquares.Length; i++)
            {
                Lap[safeSquares[i]].LapCellType = LapCellType.Safe;
            }
        }
    }

    /// <summary>
    /// Starting cells step by WhiteField from 0 on classic or 1 on Ludo boards. Players4Classic
    /// gives 0, 10, 20, 30 and Players6Ludo gives 1, 14, 27, 40, 53, 66, the same values
    /// GetStartingPositions returns.
    /// </summary>
    private void CalcStartFields()
    {
        StartFields = new int[MaxPlayerCount];
        int startIndex = 0;
        switch (Type)
        {
            case BoardType.Players4Classic:
            case BoardType.Players6Classic:
                startIndex = 0;
                break;
            case BoardType.Players4Ludo:
            case BoardType.Players6Ludo:
                startIndex = 1;
                break;
        }

        for (int i = 0; i < MaxPlayerCount; i++)
        {
            StartFields[i] = startIndex;
            startIndex += WhiteField;
        }
    }

    private void MakeEndRows()
    {
        EndRow = new LapCell[MaxPlayerCount][];
        for (int i = 0; i < MaxPlayerCount; i++)
        {
            EndRow[i] = new LapCell[EndRowMaximumNumberOfCells];
            for (int j = 0; j < EndRow[i].Length; j++)
            {
                EndRow[i][j] = new LapCell();
            }
        }
    }

    /// <summary>
    /// Start rows begin empty; ReturnPieceToStartLapField fills the first free slot of four.
    /// </summary>
    private void MakeStartRows()
    {
        StartRow = new Piece[MaxPlayerCount][];
        for (int i = 0; i < MaxPlayerCount; i++)
        {
            StartRow[i] = new Piece[4];
        }
    }

    public LapCell GetLapField(int index)
    {
        return Lap[index];
    }

    /// <summary>
    /// No checks are made: a cell stacks any number of pieces, and Remove takes out only the first
    /// matching entry.
    /// </summary>
    public void SetLapField(Piece piece, int index)
    {
        Lap[index].StackedPieces.Add(piece);
    }

    public void RemoveLapField(Piece piece, int index)
    {
        Lap[index].StackedPieces.Remove(piece);
    }

    public void SetEndLapField(Piece piece, int index)
    {
        // index is the end-row slot, 0 to EndRowMaximumNumberOfCells - 1, as GetIndexInEnd gives
        // it.
        int find = GetBoardIndex(Type, PlayerCount, piece.PlayerIndex);
        EndRow[find][index].StackedPieces.Add(piece);
    }

    public void RemoveSetEndlapField(Piece piece, int index)
    {
        int find = GetBoardIndex(Type, PlayerCount, piece.PlayerIndex);
        EndRow[find][index].StackedPieces.Remove(piece);
    }

    /// <summary>
    /// Precondition: the piece sits in its seat's start row; otherwise find stays -1 and indexing
    /// throws. It moves to the seat's start cell with StepCount 0, and its slot is cleared.
    /// </summary>
    public void BringPieceToStartLapField(Piece piece)
    {
        int pos = GetBoardIndex(Type, PlayerCount, piece.PlayerIndex);
        int find = -1;
        for (int i = 0; i < StartRow[pos].Length; i++)
        {
            if (StartRow[pos][i] == piece)
            {
                find = i;
                break;
            }
        }

        Piece outPiece = StartRow[pos][find];
        outPiece.StepCount = 0;
        SetLapField(outPiece, GetStartFieldIndex(pos));
        StartRow[pos][find] = null;
    }

    /// <summary>
    /// Puts the piece in the first empty slot and sets StepCount to -1; if all four slots are full,
    /// nothing changes.
    /// </summary>
    public void ReturnPieceToStartLapField(Piece piece)
    {
        int pos = GetBoardIndex(Type, PlayerCount, piece.PlayerIndex);
        for (int i = 0; i < StartRow[pos].Length; i++)
        {
            if (StartRow[pos][i] == null)
            {
                StartRow[pos][i] = piece;
                piece.StepCount = -1;
                break;
            }
        }
    }

    public LapCell GetEndRow(int playerIndex, int fieldIndex)
    {
        int index = GetBoardIndex(Type, PlayerCount, playerIndex);
        return EndRow[index][fieldIndex];
    }

    public Piece GetStartRow(int playerIndex, int fieldIndex)
    {
        int index = GetBoardIndex(Type, PlayerCount, playerIndex);
        return StartRow[index][fieldIndex];
    }

    /// <summary>
    /// Wraps over the whole lap array: Players4Ludo seat 1 (start 14) with StepCount 45 and move 3
    /// gives (14 + 48) % 52 = 10.
    /// </summary>
    public int GetIndexInLap(Piece piece, int move)
    {
        int index = GetBoardIndex(Type, PlayerCount, piece.PlayerIndex);
        return (StartFields[index] + piece.StepCount + move) % Lap.Length;
    }

    /// <summary>
    /// Returns -1 when the piece is not in its start row.
    /// </summary>
    public int GetIndexInStart(Piece piece)
    {
        for (int i = 0; i < StartRow[GetBoardIndex(Type, PlayerCount, piece.PlayerIndex)].Length; i++)
        {
            if (StartRow[GetBoardIndex(Type, PlayerCount, piece.PlayerIndex)][i] == piece)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// The end-row slot is the steps beyond LapLength: StepCount 53 on Players4Ludo gives slot 2.
    /// </summary>
    public int GetIndexInEnd(Piece piece)
    {
        return piece.StepCount - LapLength;
    }

    /// <summary>
    /// Takes a seat, not a player index.
    /// </summary>
    public int GetStartFieldIndex(int PlayerPosInboard)
    {
        return StartFields[PlayerPosInboard];
    }

    /// <summary>
    /// Flattens pieces player by player into the snapshot AiBehaviour searches by PeiceId.
    /// ActivePlayersIndex[i] gets player i's seat. The capacity of 24 only presizes the list.
    /// </summary>
    public BoardInfo GetBoardInfo(Piece[][] pieces)
    {
        List<Piece> allPieces = new List<Piece>(24);
        for (int i = 0; i < pieces.Length; i++)
        {
            for (int j = 0; j < pieces[i].Length; j++)
            {
                allPieces.Add(pieces[i][j]);
            }
        }

        var result = new BoardInfo
        {
            BoardType = Type,
            ActivePlayersIndex = new int[PlayerCount],
            pieces = allPieces.ToArray()
        };

        for (int i = 0; i < PlayerCount; i++)
        {
            result.ActivePlayersIndex[i] = GetBoardIndex(Type, PlayerCount, i);
        }

        return result;
    }

    public static readonly Color[] Colors4Players =
    {
        new Color(0.136659f, 0.3827763f, 0.7830189f),
        new Color(1, 0.08018869f, 0.1499595f),
        new Color(0.1297754f, 0.5377358f, 0.1090691f),
        new Color(0.754717f, 0.5701132f, 0.0747597f)
    };

    public static readonly Color[] Colors6Players =
    {
        new Color(0.136659f, 0.3827763f, 0.7830189f),
        new Color(0.06172124f, 0.6886792f, 0.6674263f),
        new Color(1, 0.08018869f, 0.1499595f),
        new Color(0.1297754f, 0.5377358f, 0.1090691f),
        new Color(0.3888705f, 0.1098039f, 0.5372549f),
        new Color(0.754717f, 0.5701132f, 0.0747597f)
    };

    /// <summary>
    /// Seat tables for GetBoardIndex, indexed by player order.
    /// </summary>
    private static readonly int[] type4players2 = {0, 2};
    private static readonly int[] type4playersAny = {0, 1, 2, 3};
    private static readonly int[] type6players2 = {0, 3};
    private static readonly int[] type6players3 = {0, 2, 4};
    private static readonly int[] type6players4 = {0, 1, 4, 5};
    private static readonly int[] type6playersAnay = {0, 1, 2, 3, 4, 5};
    
    /// <summary>
    /// Maps a player index to a seat for the player count. Two players on a four-seat board take
    /// seats 0 and 2, and three on a six-seat board take 0, 2 and 4. Counts without their own table
    /// use the index as is. An index past the chosen table throws.
    /// </summary>
    public static int GetBoardIndex(BoardType type, int playercount, int playerIndex)
    {
        if (type == BoardType.Players4Classic || type == BoardType.Players4Ludo)
        {
            if (playercount == 2)
                return type4players2[playerIndex];
            else
                return type4playersAny[playerIndex];
        }
        else
        {
            if (playercount == 2)
                return type6players2[playerIndex];
            if (playercount == 3)
                return type6players3[playerIndex];
            if (playercount == 4)
                return type6players4[playerIndex];
            else
                return type6playersAnay[playerIndex];
        }
    }

    /// <summary>
    /// These static lookups give the same numbers as an instance, so callers without a Board, like
    /// AiBehaviour, can use them.
    /// </summary>
    public static int GetLapLength(BoardType boardType)
    {
        switch (boardType)
        {
            case BoardType.Players4Classic:
                return 40;
            case BoardType.Players6Classic:
                return 48;
            case BoardType.Players4Ludo:
                return 51;
            case BoardType.Players6Ludo:
                return 77;
        }

        throw new System.Exception("wrong board type");
    }

    public static int GetBoardLength(BoardType boardType)
    {
        switch (boardType)
        {
            case BoardType.Players4Classic:
                return 40;
            case BoardType.Players6Classic:
                return 48;
            case BoardType.Players4Ludo:
                return 52;
            case BoardType.Players6Ludo:
                return 78;
        }

        throw new System.Exception("wrong board type");
    }

    public static int GetEndMaximumNumberOfCells(BoardType boardType)
    {
        switch (boardType)
        {
            case BoardType.Players4Classic:
                return 4;
            case BoardType.Players6Classic:
                return 4;
            case BoardType.Players4Ludo:
                return 6;
            case BoardType.Players6Ludo:
                return 6;
        }

        throw new System.Exception("wrong board type");
    }

    /// <summary>
    /// Returns a new array per call, or null for classic boards, which callers must handle.
    /// </summary>
    public static int[] GetSafeCells(BoardType boardType)
    {
        switch (boardType)
        {
            case BoardType.Players4Classic:
                return null;
            case BoardType.Players6Classic:
                return null;
            case BoardType.Players4Ludo:
                return new[]
                {
                    1, 9, 14, 22, 27, 35, 40, 48
                };
            case BoardType.Players6Ludo:
                return new[]
                {
                    1, 9, 14, 22, 27, 35, 40, 48, 53, 61, 66, 74
                };
        }

        throw new System.Exception("wrong board type");
    }
    public static int[] GetStartingPositions(BoardType boardType)
    {
        switch (boardType)
        {
            case BoardType.Players4Classic:
                return new[]
                {
                    0, 10, 20, 30
                };
            case BoardType.Players6Classic:
                return new[]
                {
                    0, 8, 16, 24, 32, 40
                };
            case BoardType.Players4Ludo:
                return new[]
                {
                    1, 14, 27, 40
                };
            case BoardType.Players6Ludo:
                return new[]
                {
                    1, 14, 27, 40, 53, 66
                };
        }

        throw new System.Exception("wrong board type");
    }

    /// <summary>
    /// A lap or end-row square whose StackedPieces holds every piece on it in insertion order.
    /// </summary>
    public class LapCell
    {
        public List<Piece> StackedPieces;
        public LapCellType LapCellType;

        public LapCell()
        {
            StackedPieces = new List<Piece>();
            LapCellType = LapCellType.Normal;
        }
    }
}
