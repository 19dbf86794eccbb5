/*
 * Plays offline games from launcher data through to the results screen and checks the rows the
 * screen shows. Each test resets the engine and registers the scenes before starting a game. It
 * does this through StartGame or, in the last test, by building the game by hand.
 * OfflineFlow.PlayToResults then runs the match and returns the result rows, each beginning with a
 * rank and a space. The tests check ranks, team grouping, the back button, and agreement with the
 * game's own end result.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OfflineTests
    {
        /// <summary>
        /// Resets the engine first, then registers the scenes, and only then starts the flow. The
        /// seats array gives one player type per seat, so its length sets the number of players.
        /// </summary>
        private static void StartGame(Board.BoardType type, GameLauncher.GroupMode mode, params Player.PlayerType[] seats)
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            OfflineFlow.Start(new OfflineGameLauncher.GameLaunchingData { boardType = type, groupMode = mode, playerTypes = seats });
        }

        [Fact]
        public void OfflineGameWithAHumanSeatReachesTheResults()
        {
            var ai = Player.PlayerType.Ai;
            // The human sits third, so its rows and log lines read "Player 3", while the robots
            // keep their seat numbers 1, 2 and 4.
            StartGame(Board.BoardType.Players4Ludo, GameLauncher.GroupMode.NoGroup, ai, ai, Player.PlayerType.Human, ai);
            var lines = new List<string>();

            // lines.Add collects each line the flow reports during play, which lets the test check
            // that the human seat actually threw.
            List<string> results = OfflineFlow.PlayToResults(lines.Add);

            Assert.Contains(lines, l => l.StartsWith("Player 3 throws"));
            // The rank is the text before the first space, so four players must come out ranked 1
            // to 4 in order.
            Assert.Equal(new[] { "1", "2", "3", "4" }, results.Select(r => r.Split(' ')[0]));
            // Substring(2) drops a one-digit rank and its space, leaving the name; sorting makes
            // the check ignore who finished where.
            Assert.Equal(new[] { "Player 3", "Robot 1", "Robot 2", "Robot 4" }, results.Select(r => r.Substring(2)).OrderBy(n => n));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ThreeVersusThreePlaysTwoTeamsOfThreeToTheResults()
        {
            var ai = Player.PlayerType.Ai;
            StartGame(Board.BoardType.Players6Classic, GameLauncher.GroupMode.ThreeVsThree, ai, ai, ai, ai, ai, ai);

            List<string> results = OfflineFlow.PlayToResults(_ => { });

            // Keeps only player rows, since the rank headings contain no " Robot ", and groups
            // them by their first character, the rank digit. Teammates share a rank, so "1 Robot
            // 1", "1 Robot 3" and "1 Robot 5" become "Robot 1, Robot 3, Robot 5".
            var teams = results.Where(r => r.Contains(" Robot ")).GroupBy(r => r[0]).Select(t => string.Join(", ", t.Select(r => r.Substring(2)).OrderBy(n => n)));
            // The teams are sorted before comparing, so the check holds whichever team wins.
            Assert.Equal(new[] { "Robot 1, Robot 3, Robot 5", "Robot 2, Robot 4, Robot 6" }, teams.OrderBy(t => t));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void BackButtonLoadsTheMainMenu()
        {
            StartGame(Board.BoardType.Players4Classic, GameLauncher.GroupMode.NoGroup, Player.PlayerType.Ai, Player.PlayerType.Ai);

            Host.Tap(GameObject.Find("/Canvas/BackToMainMenuButton").GetComponent<Button>());
            Host.Frame();

            Assert.Equal("MainMenu", Host.ActiveScene);
            // Compares with == null instead of Assert.Null so that Unity's overloaded equality
            // treats a destroyed Visualiser as null.
            Assert.True(Visualiser.instance == null);
        }

        /// <summary>
        /// Four players in two teams on a six-seat board sit at seats 0, 1, 4 and 5, so the results
        /// must match a team's players to their seats.
        /// </summary>
        [Fact]
        public void ResultRowsMatchTheGamesOwnResult()
        {
            GameRecorder.ResetEngine(3);
            Scenes.Register();
            new DataCarrier().LoadScene("Game");
            // One frame lets the Game scene load before its Visualiser.instance is handed to the
            // game below.
            Host.Frame();
            LaunchedGameMetaData.Instance.IsOnline = false;
            LaunchedGameMetaData.Instance.GroupMode = GameLauncher.GroupMode.TwoVsTwo;
            IPlayer[] players = Enumerable.Range(0, 4).Select(i =>
            {
                // Ids are seat times 20 and groups alternate 0, 1, 0, 1, giving two teams of two.
                var robot = new AIPlayer((ulong)(i * 20), "Robot " + (i + 1));
                robot.PlayerDataObject.GroupNumber = i % 2;
                return (IPlayer)robot;
            }).ToArray();
            var recorder = new GameRecorder();
            var game = new LudoGame(Board.BoardType.Players6Ludo, players, Visualiser.instance);
            // The recorder is registered as an event handler before InitGame, so recorder.End
            // holds the game's own result.
            game.GameEventHandler.Add(recorder);
            game.InitGame();

            List<string> results = OfflineFlow.PlayToResults(_ => { });

            // For each winning team in rank order, builds the localized rank heading followed by
            // one "rank name" row per member. Members are indexes into players, so a first-placed
            // team {0, 2} yields the heading, "1 Robot 1" and "1 Robot 3".
            var expected = recorder.End.WinnersTeams.SelectMany((team, i) => new[] { Localization.Get("Game_End_Team_Text_Rank_" + (i + 1)) }
                .Concat(team.TeamMembers.Select(m => (i + 1) + " " + players[m].PlayerDataObject.name)));
            Assert.Equal(expected, results);
        }
    }
}
