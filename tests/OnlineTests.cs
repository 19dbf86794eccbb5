/*
 * Plays online matches from the Game scene against a GameServer child process. xUnit builds a new
 * instance for each test, so each test gets its own server on fresh ports. The constructor starts
 * the server, resets the engine, points the client's hosts at the server, and waits for the splash
 * to reach the main menu before subscribing to chat. Dispose undoes these steps in reverse order.
 * Each test loads the user before and after the match to check what it paid and earned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Example;
using Mirror;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Online matches from the Game scene, against the server stand-in as a child process whose
    /// clock runs 2000 times as fast as real time.
    /// </summary>
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// The child process, which Dispose kills together with its descendants.
        /// </summary>
        private readonly Process server;
        /// <summary>
        /// Receives every chat message delivered during the test. It is unsubscribed in Dispose so
        /// that the static event stops feeding a finished test's list.
        /// </summary>
        private readonly List<InGameChatMessage> chats = new List<InGameChatMessage>();

        public OnlineTests()
        {
            int port = FreePort();
            server = StartServer(port);

            GameRecorder.ResetEngine();
            Scenes.Register();
            Host.GoogleAccount = "alice@example.com";
            // Hosts are redirected before the splash loads, so sign-in and every later request
            // reach this test's server.
            Host.PointHostsAt("127.0.0.1:" + port);
            Host.LoadScene("Splash");
            // Waits up to 30 seconds for sign-in to finish at the main menu.
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            InGameChat.OnChatReceived += chats.Add;
        }

        /// <summary>The server stand-in as a child process, its HTTP on port and its matches on a free port.</summary>
        internal static Process StartServer(int port)
        {
            // Standard output is redirected so the two startup lines can be read below.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            // Runs the server dll from the test output directory with the HTTP port, a second free
            // port for matches, and the clock factor.
            foreach (string arg in new[] { "exec", Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), port.ToString(), FreePort().ToString(), "2000" })
                start.ArgumentList.Add(arg);
            Process server = Process.Start(start);
            // ReadLine blocks until the server prints each line, so the test continues only once
            // both listeners are up. If the process exits first, ReadLine returns null and the
            // assertion fails.
            Assert.StartsWith("GameServer listening", server.StandardOutput.ReadLine());
            Assert.StartsWith("GameServer matches", server.StandardOutput.ReadLine());
            return server;
        }

        internal static int FreePort()
        {
            // Binding to port 0 makes the OS pick a free port. The listener is stopped right after
            // reading the port so that the port is released for the server.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            InGameChat.OnChatReceived -= chats.Add;
            NetworkClient.Disconnect();
            // Kill(true) ends the whole process tree, and WaitForExit returns only once the server
            // has exited.
            server.Kill(true);
            server.WaitForExit();
        }

        private static User LoadUser()
        {
            User loaded = null;
            // LoadData completes asynchronously. The callback stores the user, and RunUntil pumps
            // frames until it arrives or 30 seconds pass; a load that yields no user makes the
            // wait fail.
            UserController.Instance.LoadData().Done((success, user) => loaded = user);
            Assert.True(Host.RunUntil(() => loaded != null, 30f));
            return loaded;
        }

        private static void StartBeginnerModern()
        {
            // A four-seat board without groups on the beginner table, with the first of the four
            // colours.
            OnlineFlow.Start(new OnlineGameLauncher.GameLaunchingData { boardType = Board.BoardType.Players4Ludo, groupMode = GameLauncher.GroupMode.NoGroup, tableType = ServerConnectData.TableType.Beginner, selectedColor = Board.Colors4Players[0] });
        }

        /// <summary>
        /// The rank rewards of an earlier match are still set when this one starts; the results
        /// must show this table's.
        /// </summary>
        [Fact]
        public void MatchFromTheGameScenePlaysToRankedResultsAndPaysTheRankReward()
        {
            User before = LoadUser();
            // Rewards of the professional table stand in the metadata as if left by an earlier
            // match; the rows must later match the beginner table instead.
            LaunchedGameMetaData.Instance.RankInfo = GameServer.RankTable.For(ServerConnectData.TableType.Professional, 4, GameLauncher.GroupMode.NoGroup);
            StartBeginnerModern();
            var clock = Stopwatch.StartNew();
            // Pumps frames with 1 ms sleeps for up to 30 seconds of real time until the local
            // player exists, because chat is sent through its component.
            while (NetworkClient.localPlayer == null && clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                Host.Frame();
                Thread.Sleep(1);
            }
            // The same message must come back with sender index 0 and receiver index -1, which is
            // checked after the match.
            NetworkClient.localPlayer.GetComponent<InGameChat>().SendChat(new InGameChatMessage { message = "Chat_Hello", ReceiverIndex = -1 });

            // The second argument is false here and true in the conceding test.
            List<string> rows = OnlineFlow.PlayToResults(_ => { }, false);

            // Only lobby records that are still active count; there must be four, with this user
            // first.
            PlayerSearchRecordUi[] lobby = LobbyManager.Instance.Players.Where(p => p.gameObject.activeSelf).ToArray();
            Assert.Equal(4, lobby.Length);
            Assert.Equal(before.id, lobby[0].user.id);
            Assert.Contains(chats, c => c.message == "Chat_Hello" && c.SenderIndex == 0 && c.ReceiverIndex == -1);
            Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(r => r.Split(' ')[0]));
            var rewards = GameServer.RankTable.For(ServerConnectData.TableType.Beginner, 4, GameLauncher.GroupMode.NoGroup);
            // The last two space-separated fields of each row are its coin and trophy reward. Each
            // row is turned into "rank coin trophy" and compared, rank by rank, with the beginner
            // table.
            Assert.Equal(rewards.Keys.Select(rank => rank + " " + rewards[rank].coin + " " + rewards[rank].trophy), rows.Select(r => r.Split(' ')).Select(r => r[0] + " " + r[r.Length - 2] + " " + r[r.Length - 1]));
            // The user's row is the only one without "Robot". FindIndex is zero-based, so an index
            // of 2 means rank 3.
            int myRank = 1 + rows.FindIndex(r => !r.Contains("Robot"));
            User after = LoadUser();
            // Coins change by the first table fee minus what was paid and plus the rank's coin
            // reward; trophies rise by the rank's trophy reward.
            Assert.Equal(before.coin - GameServer.DesignDataEndpoints.TableFees[0] + rewards[myRank].coin, after.coin);
            Assert.Equal(before.totaltrophy + rewards[myRank].trophy, after.totaltrophy);
            Assert.False(LobbyManager.Instance.TopObject.activeSelf);
        }

        [Fact]
        public void ConcedingMidMatchEndsTheUsersGameAsResigned()
        {
            User before = LoadUser();
            StartBeginnerModern();

            List<string> rows = OnlineFlow.PlayToResults(_ => { }, true);

            Assert.StartsWith("4 ", rows.Last());
            // The conceding user ranks last, with 0 coins, -20 trophies and the word resigned.
            Assert.EndsWith(" 0 -20 resigned", rows.Last());
            // Exactly three robot rows are not marked as resigned.
            Assert.Equal(3, rows.Count(r => r.Contains("Robot") && !r.EndsWith("resigned")));
            User after = LoadUser();
            // The table fee is still taken, 20 trophies are lost, and xp stays the same.
            Assert.Equal(before.coin - GameServer.DesignDataEndpoints.TableFees[0], after.coin);
            Assert.Equal(before.totaltrophy - 20, after.totaltrophy);
            Assert.Equal(before.xp, after.xp);
        }
    }
}
