/*
 * Paired functions write game messages and data types to a Mirror NetworkWriter and read them back
 * from a NetworkReader. The stream carries no field names or types. Each reader must therefore
 * consume the same fields, in the same order and encoding, as its writer. Arrays are sent as a
 * packed Int32 length followed by the elements, with -1 marking null, and every array reader
 * returns null for any negative length. Nested types reuse the same helpers. EndGameResultData
 * writes four kinds of arrays, Team writes an int array and ValidPiecesData writes a ValidPiece
 * array. Enums travel as packed Int32 casts.
 */
using System;
using UnityEngine;
using Mirror;
namespace Mirror {
    public class GeneratedNetworkCode
    {
        /// <summary>
        /// The wire layout is type, message, ReceiverIndex, SenderIndex.
        /// _ReadInGameChatMessage_None reads these in the same order, so the two must change
        /// together.
        /// </summary>
        public static void _WriteInGameChatMessage_None(NetworkWriter writer, InGameChatMessage value)
        {
            NetworkWriterExtensions.WritePackedInt32(writer, (System.Int32)value.type);
            NetworkWriterExtensions.WriteString(writer, value.message);
            NetworkWriterExtensions.WritePackedInt32(writer, value.ReceiverIndex);
            NetworkWriterExtensions.WritePackedInt32(writer, value.SenderIndex);
        }
        /// <summary>
        /// The packed int is cast straight back to MessageType with no range check, so an unknown
        /// number becomes an unnamed enum value rather than an error.
        /// </summary>
        public static InGameChatMessage _ReadInGameChatMessage_None(NetworkReader reader)
        {
            InGameChatMessage value = new InGameChatMessage();
            value.type = (InGameChatMessage.MessageType)NetworkReaderExtensions.ReadPackedInt32(reader);
            value.message = NetworkReaderExtensions.ReadString(reader);
            value.ReceiverIndex = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.SenderIndex = NetworkReaderExtensions.ReadPackedInt32(reader);
            return value;
        }
        /// <summary>
        /// Unrestricted chat carries only the message and SenderIndex, with no type or receiver.
        /// </summary>
        public static void _WriteInGameUnrestrictedChatMessage_None(NetworkWriter writer, InGameUnrestrictedChatMessage value)
        {
            NetworkWriterExtensions.WriteString(writer, value.message);
            NetworkWriterExtensions.WritePackedInt32(writer, value.SenderIndex);
        }
        public static InGameUnrestrictedChatMessage _ReadInGameUnrestrictedChatMessage_None(NetworkReader reader)
        {
            InGameUnrestrictedChatMessage value = new InGameUnrestrictedChatMessage();
            value.message = NetworkReaderExtensions.ReadString(reader);
            value.SenderIndex = NetworkReaderExtensions.ReadPackedInt32(reader);
            return value;
        }
        /// <summary>
        /// Profile layout: id as packed UInt64, four strings, two packed Int32 colours,
        /// avg_win_rank as a Single and vip as packed Int64. _ReadUserProfileBasic_None mirrors
        /// this order.
        /// </summary>
        public static void _WriteUserProfileBasic_None(NetworkWriter writer, UserProfileBasic value)
        {
            NetworkWriterExtensions.WritePackedUInt64(writer, value.id);
            NetworkWriterExtensions.WriteString(writer, value.name);
            NetworkWriterExtensions.WriteString(writer, value.dice);
            NetworkWriterExtensions.WriteString(writer, value.ring);
            NetworkWriterExtensions.WriteString(writer, value.symbol);
            NetworkWriterExtensions.WritePackedInt32(writer, value.colour4);
            NetworkWriterExtensions.WritePackedInt32(writer, value.colour6);
            NetworkWriterExtensions.WriteSingle(writer, value.avg_win_rank);
            NetworkWriterExtensions.WritePackedInt64(writer, value.vip);
        }
        /// <summary>
        /// Null and empty stay distinct on the wire. A null array writes only -1, an empty array
        /// writes 0, and a two-element array writes 2 followed by two profiles.
        /// </summary>
        public static void _WriteArrayUserProfileBasic_None(NetworkWriter writer, UserProfileBasic[] value)
        {
            if (value == null)
            {
                NetworkWriterExtensions.WritePackedInt32(writer, -1);
                return;
            }
            int Length = value.Length;
            NetworkWriterExtensions.WritePackedInt32(writer, Length);
            for (int i = 0; i < value.Length; ++i)
            {
                _WriteUserProfileBasic_None(writer, value[i]);
            }
        }
        /// <summary>
        /// Example: [3, 7] is written as the packed ints 2, 3, 7. A null array is written as -1
        /// alone.
        /// </summary>
        public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
        {
            if (value == null)
            {
                NetworkWriterExtensions.WritePackedInt32(writer, -1);
                return;
            }
            int Length = value.Length;
            NetworkWriterExtensions.WritePackedInt32(writer, Length);
            for (int i = 0; i < value.Length; ++i)
            {
                NetworkWriterExtensions.WritePackedInt32(writer, value[i]);
            }
        }
        /// <summary>
        /// A team is its GroupNumber followed by its TeamMembers array, which may itself be null
        /// and then writes -1.
        /// </summary>
        public static void _WriteTeam_None(NetworkWriter writer, Team value)
        {
            NetworkWriterExtensions.WritePackedInt32(writer, value.GroupNumber);
            _WriteArrayInt32_None(writer, value.TeamMembers);
        }
        /// <summary>
        /// Uses the same length-prefix scheme, with each element written as a full Team.
        /// </summary>
        public static void _WriteArrayTeam_None(NetworkWriter writer, Team[] value)
        {
            if (value == null)
            {
                NetworkWriterExtensions.WritePackedInt32(writer, -1);
                return;
            }
            int Length = value.Length;
            NetworkWriterExtensions.WritePackedInt32(writer, Length);
            for (int i = 0; i < value.Length; ++i)
            {
                _WriteTeam_None(writer, value[i]);
            }
        }
        /// <summary>
        /// The length prefix stays a packed Int32 even though the elements are packed UInt64.
        /// </summary>
        public static void _WriteArrayUInt64_None(NetworkWriter writer, UInt64[] value)
        {
            if (value == null)
            {
                NetworkWriterExtensions.WritePackedInt32(writer, -1);
                return;
            }
            int Length = value.Length;
            NetworkWriterExtensions.WritePackedInt32(writer, Length);
            for (int i = 0; i < value.Length; ++i)
            {
                NetworkWriterExtensions.WritePackedUInt64(writer, value[i]);
            }
        }
        /// <summary>
        /// Five arrays followed by the BoardType enum. _ReadEndGameResultData_None must read them
        /// in exactly this order.
        /// </summary>
        public static void _WriteEndGameResultData_None(NetworkWriter writer, EndGameResultData value)
        {
            _WriteArrayUserProfileBasic_None(writer, value.WinnersProfile);
            _WriteArrayInt32_None(writer, value.WinnersIndex);
            _WriteArrayTeam_None(writer, value.WinnersTeams);
            _WriteArrayUInt64_None(writer, value.PenaltyUserIds);
            _WriteArrayUInt64_None(writer, value.ResignUserIds);
            NetworkWriterExtensions.WritePackedInt32(writer, (System.Int32)value.BoardType);
        }
        /// <summary>
        /// Reads the fields in the order _WriteUserProfileBasic_None wrote them. A mismatch would
        /// shift every later value in the stream.
        /// </summary>
        public static UserProfileBasic _ReadUserProfileBasic_None(NetworkReader reader)
        {
            UserProfileBasic value = new UserProfileBasic();
            value.id = NetworkReaderExtensions.ReadPackedUInt64(reader);
            value.name = NetworkReaderExtensions.ReadString(reader);
            value.dice = NetworkReaderExtensions.ReadString(reader);
            value.ring = NetworkReaderExtensions.ReadString(reader);
            value.symbol = NetworkReaderExtensions.ReadString(reader);
            value.colour4 = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.colour6 = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.avg_win_rank = NetworkReaderExtensions.ReadSingle(reader);
            value.vip = NetworkReaderExtensions.ReadPackedInt64(reader);
            return value;
        }
        /// <summary>
        /// A length of -1 gives null and 0 gives an empty array. Otherwise exactly Length profiles
        /// are read.
        /// </summary>
        public static UserProfileBasic[] _ReadArrayUserProfileBasic_None(NetworkReader reader)
        {
            int Length = NetworkReaderExtensions.ReadPackedInt32(reader);
            if (Length < 0)
                return null;
            UserProfileBasic[] value = new UserProfileBasic[Length];
            for (int i = 0; i < Length; ++i)
            {
                // The ref local stores each decoded profile directly into its array slot.
                ref UserProfileBasic element = ref value[i];
                element = _ReadUserProfileBasic_None(reader);
            }
            return value;
        }
        /// <summary>
        /// Mirrors _WriteArrayInt32_None. A length of 2 followed by 3 and 7 yields [3, 7].
        /// </summary>
        public static int[] _ReadArrayInt32_None(NetworkReader reader)
        {
            int Length = NetworkReaderExtensions.ReadPackedInt32(reader);
            if (Length < 0)
                return null;
            int[] value = new int[Length];
            for (int i = 0; i < Length; ++i)
            {
                ref int element = ref value[i];
                element = NetworkReaderExtensions.ReadPackedInt32(reader);
            }
            return value;
        }
        /// <summary>
        /// Reads GroupNumber, then the member array, which may come back null.
        /// </summary>
        public static Team _ReadTeam_None(NetworkReader reader)
        {
            Team value = new Team();
            value.GroupNumber = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.TeamMembers = _ReadArrayInt32_None(reader);
            return value;
        }
        /// <summary>
        /// Reads the length, then one Team per slot through _ReadTeam_None.
        /// </summary>
        public static Team[] _ReadArrayTeam_None(NetworkReader reader)
        {
            int Length = NetworkReaderExtensions.ReadPackedInt32(reader);
            if (Length < 0)
                return null;
            Team[] value = new Team[Length];
            for (int i = 0; i < Length; ++i)
            {
                ref Team element = ref value[i];
                element = _ReadTeam_None(reader);
            }
            return value;
        }
        /// <summary>
        /// The length is read as packed Int32 and each element as packed UInt64, matching
        /// _WriteArrayUInt64_None.
        /// </summary>
        public static UInt64[] _ReadArrayUInt64_None(NetworkReader reader)
        {
            int Length = NetworkReaderExtensions.ReadPackedInt32(reader);
            if (Length < 0)
                return null;
            UInt64[] value = new UInt64[Length];
            for (int i = 0; i < Length; ++i)
            {
                ref UInt64 element = ref value[i];
                element = NetworkReaderExtensions.ReadPackedUInt64(reader);
            }
            return value;
        }
        /// <summary>
        /// Rebuilds the result in write order: profiles, indices, teams, penalty ids, resign ids,
        /// then board type.
        /// </summary>
        public static EndGameResultData _ReadEndGameResultData_None(NetworkReader reader)
        {
            EndGameResultData value = new EndGameResultData();
            value.WinnersProfile = _ReadArrayUserProfileBasic_None(reader);
            value.WinnersIndex = _ReadArrayInt32_None(reader);
            value.WinnersTeams = _ReadArrayTeam_None(reader);
            value.PenaltyUserIds = _ReadArrayUInt64_None(reader);
            value.ResignUserIds = _ReadArrayUInt64_None(reader);
            // The packed int is cast to Board.BoardType without a range check.
            value.BoardType = (Board.BoardType)NetworkReaderExtensions.ReadPackedInt32(reader);
            return value;
        }
        /// <summary>
        /// Piece layout: Index, Id, Position, then PositionsType as a packed Int32.
        /// </summary>
        public static void _WriteValidPiece_None(NetworkWriter writer, ValidPiece value)
        {
            NetworkWriterExtensions.WritePackedInt32(writer, value.Index);
            NetworkWriterExtensions.WritePackedInt32(writer, value.Id);
            NetworkWriterExtensions.WritePackedInt32(writer, value.Position);
            NetworkWriterExtensions.WritePackedInt32(writer, (System.Int32)value.PositionsType);
        }
        /// <summary>
        /// A null array writes -1. Otherwise the length is written, then each piece in order.
        /// </summary>
        public static void _WriteArrayValidPiece_None(NetworkWriter writer, ValidPiece[] value)
        {
            if (value == null)
            {
                NetworkWriterExtensions.WritePackedInt32(writer, -1);
                return;
            }
            int Length = value.Length;
            NetworkWriterExtensions.WritePackedInt32(writer, Length);
            for (int i = 0; i < value.Length; ++i)
            {
                _WriteValidPiece_None(writer, value[i]);
            }
        }
        /// <summary>
        /// PlayerIndex and DiceNumber come before the pieces array, and _ReadValidPiecesData_None
        /// relies on that order.
        /// </summary>
        public static void _WriteValidPiecesData_None(NetworkWriter writer, ValidPiecesData value)
        {
            NetworkWriterExtensions.WritePackedInt32(writer, value.PlayerIndex);
            NetworkWriterExtensions.WritePackedInt32(writer, value.DiceNumber);
            _WriteArrayValidPiece_None(writer, value.PiecesData);
        }
        /// <summary>
        /// Reads the four piece fields back in write order and casts the last one to
        /// Piece.PositionType.
        /// </summary>
        public static ValidPiece _ReadValidPiece_None(NetworkReader reader)
        {
            ValidPiece value = new ValidPiece();
            value.Index = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.Id = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.Position = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.PositionsType = (Piece.PositionType)NetworkReaderExtensions.ReadPackedInt32(reader);
            return value;
        }
        /// <summary>
        /// A negative length returns null. Otherwise exactly Length pieces are decoded.
        /// </summary>
        public static ValidPiece[] _ReadArrayValidPiece_None(NetworkReader reader)
        {
            int Length = NetworkReaderExtensions.ReadPackedInt32(reader);
            if (Length < 0)
                return null;
            ValidPiece[] value = new ValidPiece[Length];
            for (int i = 0; i < Length; ++i)
            {
                ref ValidPiece element = ref value[i];
                element = _ReadValidPiece_None(reader);
            }
            return value;
        }
        /// <summary>
        /// Reads PlayerIndex, then DiceNumber, then the pieces array, which may be null.
        /// </summary>
        public static ValidPiecesData _ReadValidPiecesData_None(NetworkReader reader)
        {
            ValidPiecesData value = new ValidPiecesData();
            value.PlayerIndex = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.DiceNumber = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.PiecesData = _ReadArrayValidPiece_None(reader);
            return value;
        }
        /// <summary>
        /// Writes two packed ints, playerIndex and inactivePenalty, then the connected and resigned
        /// flags as booleans.
        /// </summary>
        public static void _WriteState_PlayersState(NetworkWriter writer, PlayersState.State value)
        {
            NetworkWriterExtensions.WritePackedInt32(writer, value.playerIndex);
            NetworkWriterExtensions.WritePackedInt32(writer, value.inactivePenalty);
            NetworkWriterExtensions.WriteBoolean(writer, value.isUserConnected);
            NetworkWriterExtensions.WriteBoolean(writer, value.isResigned);
        }
        /// <summary>
        /// Reads in the same order as _WriteState_PlayersState: the two ints come before the two
        /// booleans.
        /// </summary>
        public static PlayersState.State _ReadState_PlayersState(NetworkReader reader)
        {
            PlayersState.State value = new PlayersState.State();
            value.playerIndex = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.inactivePenalty = NetworkReaderExtensions.ReadPackedInt32(reader);
            value.isUserConnected = NetworkReaderExtensions.ReadBoolean(reader);
            value.isResigned = NetworkReaderExtensions.ReadBoolean(reader);
            return value;
        }
    }
}
