/*
 * Checks game rules by building games directly and running them with Host frames. A game is either
 * fresh from a list of players or resumed from a PersistentBoardData with a fixed dice sequence.
 * Every game reports to a GameRecorder, whose Finishes, Throws, Turns, Last and End the assertions
 * read. The seated subclasses only expose the protected players and board, so tests can throw for
 * a human seat or change a cell.
 */
using System.Linq;
using StandIn;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Exposes the seat objects and the board the game itself uses; the dice array lists the
        /// values thrown, in order, as the Throws checks show.
        /// </summary>
        private class SeatedLudoGame : LudoGame
        {
            public SeatedLudoGame(PersistentBoardData saved, IGameEventHandler handler, int[] dice) : base(saved, handler, dice) { }
            public IPlayer[] Seats => players;
            public Board Cells => board;
        }

        private class SeatedMenschGame : MenschGame
        {
            public SeatedMenschGame(PersistentBoardData saved, IGameEventHandler handler, int[] dice) : base(saved, handler, dice) { }
            public IPlayer[] Seats => players;
        }

        /// <summary>
        /// Robot ids are the seat times 20, so seats 0 to 3 get ids 0, 20, 40 and 60. Without
        /// groups, each robot forms its own group; otherwise groups must give at least count
        /// entries.
        /// </summary>
        private static IPlayer[] Robots(int count, params int[] groups)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                var robot = new AIPlayer((ulong)(i * 20), "Robot " + (i + 1));
                robot.PlayerDataObject.GroupNumber = groups.Length == 0 ? i : groups[i];
                return (IPlayer)robot;
            }).ToArray();
        }

        /// <summary>
        /// Pieces come from MakePiece for the board type, and CurrentPlayerIndex 0 means seat 0
        /// moves first when the game is continued.
        /// </summary>
        private static PersistentBoardData Saved(Board.BoardType type, IPlayer[] players)
        {
            return new PersistentBoardData
            {
                boardTypePersistentData = type,
                playersPersistentData = PersistentBoardData.ConvertPlayerToPlayerData(players),
                PiecesPersistentData = Piece.MakePiece(type, players),
                statePersistentData = new Game.GameState { CurrentPlayerIndex = 0 },
            };
        }

        private static GameRecorder PlayToTheEnd(Game game, GameRecorder recorder)
        {
            // InitGame starts the play, and frames are then pumped until the recorder has an end
            // result or the limit runs out.
            game.InitGame();
            Assert.True(Host.RunUntil(() => recorder.End != null, 20000));
            return recorder;
        }

        [Fact]
        public void RobotsPlayLudoToTheEnd()
        {
            GameRecorder.ResetEngine();
            var recorder = new GameRecorder();
            var game = new LudoGame(Board.BoardType.Players4Ludo, Robots(4), recorder);
            PlayToTheEnd(game, recorder);

            // Finishes[0] is the seat that finished first.
            int first = recorder.Finishes[0].player;
            int lap = Board.GetLapLength(Board.BoardType.Players4Ludo);
            // In Ludo, a finished player's pieces all stand at lap length plus 5.
            Assert.All(recorder.Last.BoardInfo.pieces.Where(p => p.PlayerIndex == first), p => Assert.Equal(lap + 5, p.StepCount));
            Assert.Equal(new[] { 1, 2, 3, 4 }, recorder.Finishes.Select(f => f.rank));
            Assert.Equal(4, recorder.End.WinnersIndex.Distinct().Count());
            // Because ids are the seat times 20, a first finisher in seat 2 must lead the winners
            // with id 40.
            Assert.Equal((ulong)(first * 20), recorder.End.WinnersProfile[0].id);
        }

        [Fact]
        public void RobotsPlayMenschToTheEnd()
        {
            GameRecorder.ResetEngine(2);
            var recorder = new GameRecorder();
            var game = new MenschGame(Board.BoardType.Players4Classic, Robots(4), recorder);
            PlayToTheEnd(game, recorder);

            int first = recorder.Finishes[0].player;
            int lap = Board.GetLapLength(Board.BoardType.Players4Classic);
            // In Mensch, a finished player's four pieces fill the four steps from lap to lap plus
            // 3.
            Assert.Equal(new[] { lap, lap + 1, lap + 2, lap + 3 }, recorder.Last.BoardInfo.pieces.Where(p => p.PlayerIndex == first).Select(p => p.StepCount).OrderBy(s => s));
            // Each robot is its own group, so there are four single-member teams.
            Assert.Equal(4, recorder.End.WinnersTeams.Length);
        }

        [Fact]
        public void TeamWinsWhenAllItsMembersFinish()
        {
            GameRecorder.ResetEngine(3);
            var recorder = new GameRecorder();
            // Seats 0 and 2 form group 0 and seats 1 and 3 form group 1.
            var game = new LudoGame(Board.BoardType.Players4Ludo, Robots(4, 0, 1, 0, 1), recorder);
            PlayToTheEnd(game, recorder);

            Team winner = recorder.End.WinnersTeams[0];
            Assert.Equal(2, recorder.End.WinnersTeams.Length);
            Assert.Equal(2, winner.TeamMembers.Length);
            // Every member of the winning team is recorded at rank 1 and every member of the other
            // team at rank 2.
            Assert.All(winner.TeamMembers, m => Assert.Contains(recorder.Finishes, f => f.player == m && f.rank == 1));
            Assert.All(recorder.End.WinnersTeams[1].TeamMembers, m => Assert.Contains(recorder.Finishes, f => f.player == m && f.rank == 2));
            Assert.Equal(GameLauncher.GroupMode.TwoVsTwo, game.GetGroupMode());
        }

        [Theory]
        [InlineData(new[] { 0, 1, 2, 0, 1, 2 }, GameLauncher.GroupMode.TwoVsTwoVsTwo)]
        [InlineData(new[] { 0, 1, 0, 1, 0, 1 }, GameLauncher.GroupMode.ThreeVsThree)]
        public void SixPlayersInPairsOrInTriplesGiveTheirMode(int[] groups, GameLauncher.GroupMode mode)
        {
            GameRecorder.ResetEngine();
            Assert.Equal(mode, new LudoGame(Board.BoardType.Players6Ludo, Robots(6, groups), new GameRecorder()).GetGroupMode());
        }

        [Theory]
        [InlineData(Board.LapCellType.Normal)]
        [InlineData(Board.LapCellType.Locked)]
        public void CaptureSendsThePieceHomeAndGivesAnotherThrow(Board.LapCellType cellType)
        {
            GameRecorder.ResetEngine();
            var type = Board.BoardType.Players4Ludo;
            IPlayer[] players = { new HumanPlayer(0, "A"), new HumanPlayer(1, "B") };
            players[1].PlayerDataObject.GroupNumber = 1;
            PersistentBoardData saved = Saved(type, players);
            // Used only to work out cells for two players; the game's own board is changed
            // separately below.
            var board = new Board(type, 2);
            Piece mover = saved.PiecesPersistentData[0][0], target = saved.PiecesPersistentData[1][0];
            mover.StepCount = 3;
            // Searches steps 0 to 39 for the first one that places the target on the cell the
            // mover reaches with a 4, provided that cell is Normal. The lambda sets
            // target.StepCount while probing, and the result is then assigned. If no step
            // qualifies, First throws.
            target.StepCount = Enumerable.Range(0, 40).First(s =>
            {
                target.StepCount = s;
                int cell = board.GetIndexInLap(target, 0);
                return cell == board.GetIndexInLap(mover, 4) && board.GetLapField(cell).LapCellType == Board.LapCellType.Normal;
            });

            var recorder = new GameRecorder();
            // Seat 0 throws 4, moving from step 3 to step 7 onto the target; the 1 is for the
            // extra throw.
            var game = new SeatedLudoGame(saved, recorder, new[] { 4, 1 });
            // Retypes the game's own copy of the landing cell, so the capture is also tested on a
            // Locked cell.
            game.Cells.GetLapField(board.GetIndexInLap(mover, 4)).LapCellType = cellType;
            game.ContinueGame();
            Host.Frames(3);
            ((HumanPlayer)game.Seats[0]).ThrowDice();
            Host.Frames(100);

            Piece[] pieces = recorder.Last.BoardInfo.pieces;
            Assert.Equal(7, pieces.Single(p => p.PeiceId == mover.PeiceId).StepCount);
            // Step -1 is where a captured piece goes, back in its start.
            Assert.Equal(-1, pieces.Single(p => p.PeiceId == target.PeiceId).StepCount);
            // The capture earns seat 0 another throw, so it is again waiting for the dice.
            Assert.True(((HumanPlayer)game.Seats[0]).IsWaitingForDice);
        }

        [Fact]
        public void ThreeThrowsWhileAllPiecesAreInStart()
        {
            GameRecorder.ResetEngine();
            IPlayer[] players = { new HumanPlayer(0, "A"), new HumanPlayer(1, "B") };
            players[1].PlayerDataObject.GroupNumber = 1;
            var recorder = new GameRecorder();
            // With every piece still in start and no six among 1, 2 and 3, seat 0 gets three tries
            // before the turn passes and seat 1 throws the 4.
            var game = new SeatedMenschGame(Saved(Board.BoardType.Players4Classic, players), recorder, new[] { 1, 2, 3, 4 });
            game.ContinueGame();
            for (int i = 0; i < 4; i++)
            {
                Host.Frames(30);
                // Seats are read again on every pass, and the throw goes to whichever human is
                // waiting for the dice.
                players = game.Seats;
                ((HumanPlayer)players.First(p => ((HumanPlayer)p).IsWaitingForDice)).ThrowDice();
            }
            Host.Frames(30);

            Assert.Equal(new[] { (0, 1), (0, 2), (0, 3), (1, 4) }, recorder.Throws);
        }

        [Fact]
        public void KickedPlayerEndsTheGameLast()
        {
            GameRecorder.ResetEngine();
            var recorder = new GameRecorder();
            var game = new MenschGame(Board.BoardType.Players4Classic, Robots(2), recorder);
            game.InitGame();
            Host.Frames(5);
            game.KickPlayerByIndex(0);
            Assert.True(Host.RunUntil(() => recorder.End != null, 60));

            // Once seat 0 is kicked, seat 1 (id 20) ranks first and the kicked player ranks last.
            Assert.Equal(new ulong[] { 20, 0 }, recorder.End.WinnersProfile.Select(p => p.id));
            // A kicked player's pieces are all set to step -2.
            Assert.All(recorder.Last.BoardInfo.pieces.Where(p => p.PlayerIndex == 0), p => Assert.Equal(-2, p.StepCount));
        }

        /// <summary>
        /// Three robots; the first finishes with its first throw, a six.
        /// </summary>
        private static MenschGame FirstWinsWithASix(GameRecorder recorder)
        {
            GameRecorder.ResetEngine();
            PersistentBoardData saved = Saved(Board.BoardType.Players4Classic, Robots(3));
            // A throw of 6 takes the piece at 34 to 40, filling steps 40 to 43. This matches the
            // Mensch finish of lap to lap plus 3, with lap 40.
            int[] steps = { 41, 42, 43, 34 };
            for (int i = 0; i < 4; i++) saved.PiecesPersistentData[0][i].StepCount = steps[i];
            // The other two robots each have one piece out at step 5, so their throws of 1 can
            // move.
            saved.PiecesPersistentData[1][0].StepCount = saved.PiecesPersistentData[2][0].StepCount = 5;
            var game = new MenschGame(saved, recorder, new[] { 6, 1, 1 });
            game.ContinueGame();
            return game;
        }

        [Fact]
        public void WinningSixGivesTheNextPlayerNoExtraThrow()
        {
            var recorder = new GameRecorder();
            FirstWinsWithASix(recorder);
            Assert.True(Host.RunUntil(() => recorder.Throws.Count == 3, 60));

            // Seat 1 throws once, right after the winning six, and play moves on to seat 2.
            Assert.Equal(new[] { (0, 6), (1, 1), (2, 1) }, recorder.Throws);
        }

        [Fact]
        public void FinishedPlayerWhoLeavesNeitherEndsTheGameNorRanksTwice()
        {
            var recorder = new GameRecorder();
            MenschGame game = FirstWinsWithASix(recorder);
            Assert.True(Host.RunUntil(() => recorder.Finishes.Count == 1, 60));

            game.KickPlayerByIndex(0);
            // Kicking the player who has already finished leaves two active players, so no end
            // arrives within the wait.
            Assert.False(Host.RunUntil(() => recorder.End != null, 10));
            game.KickPlayerByIndex(1);
            Assert.True(Host.RunUntil(() => recorder.End != null, 60));
            // Seat 0 keeps rank 1, seat 2 (id 40) comes second, and the kicked seat 1 (id 20)
            // ranks last.
            Assert.Equal(new ulong[] { 0, 40, 20 }, recorder.End.WinnersProfile.Select(p => p.id));
        }

        [Fact]
        public void SavedBoardLoadsBackWithItsSeats()
        {
            GameRecorder.ResetEngine();
            // Seats mix humans and robots, with ids that repeat across seats; reloading must keep
            // each seat's type, name and group.
            IPlayer[] players = { new HumanPlayer(0, "Player 1"), new AIPlayer(0, "Robot 2"), new AIPlayer(40, "Robot 3"), new HumanPlayer(3, "Player 4") };
            for (int i = 0; i < 4; i++) players[i].PlayerDataObject.GroupNumber = i % 2;
            var game = new LudoGame(Board.BoardType.Players4Ludo, players, new GameRecorder());
            game.InitGame();
            Host.Frames(5);
            ((HumanPlayer)players[0]).ThrowDice();
            Host.Frames(5);

            PersistentBoardData saved = new SaveLoad().LoadBoardDataFromFile();
            IPlayer[] seats = PersistentBoardData.ConvertPlayerDataToPlayer(saved.playersPersistentData);
            Assert.Equal(new[] { typeof(HumanPlayer), typeof(AIPlayer), typeof(AIPlayer), typeof(HumanPlayer) }, seats.Select(s => s.GetType()));
            Assert.Equal(new[] { "Player 1", "Robot 2", "Robot 3", "Player 4" }, seats.Select(s => s.PlayerDataObject.name));
            Assert.Equal(new[] { 0, 1, 0, 1 }, seats.Select(s => s.PlayerDataObject.GroupNumber));
            Assert.Equal(Board.BoardType.Players4Ludo, saved.boardTypePersistentData);
            Assert.Equal(game.GetboardInfo().pieces.Select(p => p.StepCount), saved.PiecesPersistentData.SelectMany(p => p).Select(p => p.StepCount));

            var recorder = new GameRecorder();
            var resumed = new LudoGame(saved, recorder);
            resumed.ContinueGame();
            Host.Frames(5);
            // The resumed game's only turn in five frames belongs to the saved current player.
            Assert.Equal(saved.statePersistentData.CurrentPlayerIndex, recorder.Turns.Single());
        }

        [Fact]
        public void LevelAndItsProgressTurnOverAtTheLevelsTotalXp()
        {
            // 249 xp is level 2 with 199 xp of progress, and 250 xp is level 3 with 0 xp. Level 2
            // therefore starts at 249 - 199 = 50 xp, and level 3 starts at 250.
            Assert.Equal((2, 199), (PlayerLevelCalculator.GetCurrentLevel(249), PlayerLevelCalculator.GetCurrentXp(249)));
            Assert.Equal((3, 0), (PlayerLevelCalculator.GetCurrentLevel(250), PlayerLevelCalculator.GetCurrentXp(250)));
        }
    }
}
