using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Example;
using Mirror;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MatchTests
    {
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static HttpResponseMessage Post(HttpClient http, string path, string body, string cookie = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded") };
            if (cookie != null) request.Headers.Add("Cookie", cookie);
            return http.SendAsync(request).Result;
        }

        private static JObject User(HttpClient http, string cookie) => (JObject)JObject.Parse(Post(http, "Users/getUserInfo", "avgWinRank=True", cookie).Content.ReadAsStringAsync().Result)["data"];

        [Fact]
        public void TappingUserPlaysALudoMatchWithRobotsToRankedRewards()
        {
            int httpPort = FreePort();
            int matchPort = FreePort();
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (string arg in new[] { "exec", Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), httpPort.ToString(), matchPort.ToString(), "2000" })
                start.ArgumentList.Add(arg);
            Process server = Process.Start(start);
            var chats = new List<InGameChatMessage>();
            InGameChat.OnChatReceived += chats.Add;
            try
            {
                Assert.StartsWith("GameServer listening", server.StandardOutput.ReadLine());
                Assert.StartsWith("GameServer matches", server.StandardOutput.ReadLine());
                var http = new HttpClient(new HttpClientHandler { UseCookies = false }) { BaseAddress = new Uri("http://127.0.0.1:" + httpPort + "/") };
                string cookie = Post(http, "Authgoogles/mobileGoogleLogin", "id_token=match-test").Headers.GetValues("Set-Cookie").First().Split(';')[0];
                JObject before = User(http, cookie);

                GameRecorder.ResetEngine();
                var recorder = new GameRecorder();
                var manager = new GameObject("NetworkManager").AddComponent<ClientNetworkManager>();
                manager.playerPrefab = NetworkPlayerPrefab.Build();
                manager.GameEventHandler = recorder;
                manager.SessionCookie = cookie;
                manager.StartGame(Board.BoardType.Players4Ludo, ServerConnectData.TableType.Beginner, GameLauncher.GroupMode.NoGroup, false, new MultiplayerIpData.ServerInfo { ip = "127.0.0.1", port = matchPort });

                bool greeted = false;
                var clock = Stopwatch.StartNew();
                while (recorder.End == null && clock.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Host.Frame();
                    NetworkPlayer me = NetworkClient.localPlayer?.GetComponent<NetworkPlayer>();
                    if (me != null && !greeted)
                    {
                        me.GetComponent<InGameChat>().SendChat(new InGameChatMessage { message = "Chat_Hello", ReceiverIndex = -1 });
                        greeted = true;
                    }
                    if (me != null && me.IsWaitingForDice)
                        me.ThrowDice();
                    else if (me != null && me.PiecesToChoose != null)
                        me.MovePiece(me.PiecesToChoose.PiecesData[0].Index);
                    Thread.Sleep(1);
                }

                Assert.NotNull(recorder.End);
                ulong myId = (ulong)before["id"];
                Assert.Equal(4, manager.LobbyUsers.Length);
                Assert.Equal(myId, manager.LobbyUsers[0].id);
                Assert.Contains(recorder.Throws, t => t.player == 0);
                Assert.Equal(new[] { 1, 2, 3, 4 }, recorder.Finishes.Select(f => f.rank).OrderBy(r => r));
                Assert.Equal(4, recorder.End.WinnersProfile.Select(p => p.id).Distinct().Count());
                Assert.Empty(recorder.End.ResignUserIds);
                Assert.Contains(chats, c => c.message == "Chat_Hello" && c.SenderIndex == 0 && c.ReceiverIndex == -1);

                int myRank = 1 + Array.FindIndex(recorder.End.WinnersTeams, t => t.TeamMembers.Contains(0));
                var reward = GameServer.RankTable.For(ServerConnectData.TableType.Beginner, 4, GameLauncher.GroupMode.NoGroup)[myRank];
                JObject after = User(http, cookie);
                Assert.Equal((int)before["coin"] + reward.coin, (int)after["coin"]);
                Assert.Equal((int)before["totaltrophy"] + reward.trophy, (int)after["totaltrophy"]);
            }
            finally
            {
                InGameChat.OnChatReceived -= chats.Add;
                NetworkClient.Disconnect();
                server.Kill(true);
                server.WaitForExit();
            }
        }
    }
}
