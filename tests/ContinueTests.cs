/*
 * Plays offline Ludo games through OfflineFlow and TutorialFlow and checks what each leaves
 * behind: the board save, the logged throws and Host.Errors. The continue test plays part of a
 * game, resets the host and restarts from the save. The tutorial test checks a preset board and
 * its scripted throws. The last test checks that the TestGame scene's reset starts exactly one new
 * game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using StandIn;
using Xunit;

namespace Tests
{
    public class ContinueTests
    {
        private static string SavePath => Path.Combine(Host.PersistentDataPath, "board.json");

        /// <summary>
        /// Counts the log lines containing " throws ", one for each dice throw.
        /// </summary>
        private static int Throws(IEnumerable<string> lines) => lines.Count(l => l.Contains(" throws "));

        [Fact]
        public void ContinuePlaysOnFromTheSavedBoardAndSeatToTheResults()
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            var ai = Player.PlayerType.Ai;
            var data = new OfflineGameLauncher.GameLaunchingData
            {
                boardType = Board.BoardType.Players4Ludo, groupMode = GameLauncher.GroupMode.NoGroup,
                playerTypes = new[] { ai, ai, Player.PlayerType.Human, ai },
            };
            OfflineFlow.Start(data);
            var lines = new List<string>();
            // Play stops after at least 15 throws once the dice button is shown, and it taps
            // through Host.Tap.
            OfflineFlow.Play(lines.Add, () => Throws(lines) >= 15 && Visualiser.instance.DiceButton.gameObject.activeSelf, Host.Tap);
            string board = OfflineFlow.Board();
            // Host.Reset drops the running game, and the restart below reads the save from the
            // previous run.
            Host.Reset();

            data.isContinue = true;
            OfflineFlow.Start(data);
            // The restarted board must equal the board captured before the reset.
            Assert.Equal(board, OfflineFlow.Board());
            lines.Clear();
            List<string> results = OfflineFlow.PlayToResults(lines.Add);

            // Play must resume with seat 3, the human seat whose turn it was.
            Assert.StartsWith("Player 3 throws", lines[0]);
            Assert.Equal(4, results.Count);
            // Finishing the game must leave no save file.
            Assert.False(File.Exists(SavePath));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TutorialPlaysItsScriptedThrowsOnThePresetBoardAndSavesNothing()
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            TutorialFlow.Start(Board.BoardType.Players4Ludo);
            Assert.Equal("Player 1 1 cell 29, Player 1 2 cell 33, Player 1 4 home 4, Robot 4 1 cell 4, Robot 4 2 cell 9", OfflineFlow.Board());
            var lines = new List<string>();

            TutorialFlow.PlayScript(Board.BoardType.Players4Ludo, lines.Add);

            // Each throw line ends with its value, taken as the last space-separated word.
            Assert.Equal(new[] { 6, 3, 5, 2, 4, 1, 2, 4, 5, 4, 2, 4 }, lines.Where(l => l.Contains(" throws ")).Select(l => int.Parse(l.Split(' ').Last())));
            Assert.Contains("Highlight tapped", lines);
            Assert.All(Visualiser.instance.UsersUiElements.Take(4), seat => Assert.False(seat.Arrow.Arrow.enabled));
            Assert.False(File.Exists(SavePath));
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// After a reset only the new game plays: nothing throws once it has ended.
        /// </summary>
        [Fact]
        public void TestGameResetStartsOneFreshGameThatReachesItsEnd()
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            Host.LoadScene("TestGame");

            Assert.True(TestGameScene.Play());
            int throws = Throws(Host.Logs);
            Host.Frames(300);

            // The two "started" lines are the first game and the one after the reset. No throw may
            // be logged in the 300 frames after Play returns.
            Assert.Equal(2, Host.Logs.Count(l => l == "Test game: started"));
            Assert.Equal(throws, Throws(Host.Logs));
            Assert.Empty(Host.Errors);
        }
    }
}
