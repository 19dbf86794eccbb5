/*
 * Round-trip tests for the Mirror-generated serializers. Each test writes values with
 * GeneratedNetworkCode write functions, wraps the bytes in a NetworkReader, reads them back with
 * the matching read functions and compares fields. Values written into one buffer must be read in
 * the same order, and checking Position against Length confirms that every written byte was
 * consumed. A final test gives LinkParser a buffer shorter than its header claims and expects it
 * to be refused.
 */
using Mirror;
using Xunit;

namespace Tests
{
    public class WireTests
    {
        /// <summary>
        /// Runs the given write callback on a new writer and returns what it wrote, so each test
        /// controls exactly which bytes the reader sees.
        /// </summary>
        private static byte[] Bytes(System.Action<NetworkWriter> write)
        {
            var writer = new NetworkWriter();
            write(writer);
            return writer.ToArray();
        }

        private static NetworkReader Reader(System.Action<NetworkWriter> write) => new NetworkReader(Bytes(write));

        [Fact]
        public void EndGameResultRoundTripsWithTeamsAndNullArrays()
        {
            // The sample covers edge values: the largest ulong id, a non-ASCII name, a null and an
            // empty string, negative numbers, a team with null members, an empty array and a null
            // array. This checks that null and empty still differ after the round trip.
            var sent = new EndGameResultData
            {
                WinnersProfile = new[]
                {
                    new UserProfileBasic { id = ulong.MaxValue, name = "Ärger", dice = "dice_2", ring = null, symbol = "", colour4 = -3, colour6 = 500, avg_win_rank = 2.25f, vip = -7 },
                    new UserProfileBasic { id = 3, name = "Robot" },
                },
                WinnersIndex = new[] { 2, 0 },
                WinnersTeams = new[] { new Team { GroupNumber = 1, TeamMembers = new[] { 1, 3 } }, new Team { GroupNumber = 0, TeamMembers = null } },
                PenaltyUserIds = new ulong[0],
                ResignUserIds = null,
                BoardType = Board.BoardType.Players6Ludo,
            };
            var reader = Reader(w => GeneratedNetworkCode._WriteEndGameResultData_None(w, sent));
            EndGameResultData got = GeneratedNetworkCode._ReadEndGameResultData_None(reader);

            // Position equal to Length means the reader used up the whole buffer, so no written
            // field was left unread.
            Assert.Equal(reader.Length, reader.Position);
            UserProfileBasic a = got.WinnersProfile[0];
            // The (string)null and -7L literals give the expected tuple the same element types as
            // the actual one, because Assert.Equal compares tuples of one type.
            Assert.Equal((ulong.MaxValue, "Ärger", "dice_2", (string)null, "", -3, 500, 2.25f, -7L), (a.id, a.name, a.dice, a.ring, a.symbol, a.colour4, a.colour6, a.avg_win_rank, a.vip));
            Assert.Equal("Robot", got.WinnersProfile[1].name);
            Assert.Equal(new[] { 2, 0 }, got.WinnersIndex);
            Assert.Equal(new[] { 1, 3 }, got.WinnersTeams[0].TeamMembers);
            Assert.Equal(1, got.WinnersTeams[0].GroupNumber);
            Assert.Null(got.WinnersTeams[1].TeamMembers);
            Assert.Empty(got.PenaltyUserIds);
            Assert.Null(got.ResignUserIds);
            Assert.Equal(Board.BoardType.Players6Ludo, got.BoardType);
        }

        [Fact]
        public void PiecesStateAndChatRoundTrip()
        {
            var pieces = new ValidPiecesData { PlayerIndex = 3, DiceNumber = 6, PiecesData = new[] { new ValidPiece { Index = 1, Id = 13, Position = 40, PositionsType = Piece.PositionType.End } } };
            var state = new PlayersState.State { playerIndex = 5, inactivePenalty = 2, isUserConnected = false, isResigned = true };
            var chat = new InGameChatMessage { type = InGameChatMessage.MessageType.Gift, message = "gift_rose", ReceiverIndex = -1, SenderIndex = 4 };
            var free = new InGameUnrestrictedChatMessage { message = "salam", SenderIndex = 2 };
            // All four values share one buffer with no marker between them. The reads below must
            // follow this exact order, or each read would start at the wrong byte.
            var reader = Reader(w =>
            {
                GeneratedNetworkCode._WriteValidPiecesData_None(w, pieces);
                GeneratedNetworkCode._WriteState_PlayersState(w, state);
                GeneratedNetworkCode._WriteInGameChatMessage_None(w, chat);
                GeneratedNetworkCode._WriteInGameUnrestrictedChatMessage_None(w, free);
            });

            ValidPiecesData p = GeneratedNetworkCode._ReadValidPiecesData_None(reader);
            Assert.Equal((3, 6), (p.PlayerIndex, p.DiceNumber));
            Assert.Equal((1, 13, 40, Piece.PositionType.End), (p.PiecesData[0].Index, p.PiecesData[0].Id, p.PiecesData[0].Position, p.PiecesData[0].PositionsType));
            PlayersState.State s = GeneratedNetworkCode._ReadState_PlayersState(reader);
            Assert.Equal((5, 2, false, true), (s.playerIndex, s.inactivePenalty, s.isUserConnected, s.isResigned));
            InGameChatMessage c = GeneratedNetworkCode._ReadInGameChatMessage_None(reader);
            Assert.Equal((InGameChatMessage.MessageType.Gift, "gift_rose", -1, 4), (c.type, c.message, c.ReceiverIndex, c.SenderIndex));
            InGameUnrestrictedChatMessage f = GeneratedNetworkCode._ReadInGameUnrestrictedChatMessage_None(reader);
            Assert.Equal(("salam", 2), (f.message, f.SenderIndex));
            Assert.Equal(reader.Length, reader.Position);
        }

        [Fact]
        public void LinkShorterThanItsLengthFieldIsRefused()
        {
            // The first four bytes end in 5, but only two bytes follow them. Parse must throw an
            // ArgumentException whose parameter name is parseByte.
            var refused = Assert.Throws<System.ArgumentException>(() => LinkParser.Parse(new byte[] { 0, 0, 0, 5, (byte)'h', (byte)'t' }));
            Assert.Equal("parseByte", refused.ParamName);
        }
    }
}
