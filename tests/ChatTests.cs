/*
 * Plays chat inside a real online match. The server runs as a child dotnet process, and the client
 * signs in through the Splash scene and joins a four-seat robot match. Sentences, emoji, gifts and
 * typed text are then sent and checked as balloons over seats. Coins reads the balance back from
 * the server, and ChatFlow.Play advances the match until a condition holds or its time limit runs
 * out. Each test disconnects and kills the child in a finally block, so a failed assertion still
 * ends the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Example;
using GameServer;
using Mirror;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ChatTests
    {
        /// <summary>
        /// Starts the server as a child on free ports, signs the user in through the Splash scene
        /// and joins a match of robots through the Game scene's online path; the match runs at
        /// twenty times real time.
        /// </summary>
        private static Process JoinMatch(out Visualiser visualiser)
        {
            // Both ports come from FreePort and are passed to the child in order, followed by the
            // speed factor.
            int httpPort = OnlineTests.FreePort();
            int matchPort = OnlineTests.FreePort();
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (string arg in new[] { "exec", Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), httpPort.ToString(), matchPort.ToString(), "20" })
                start.ArgumentList.Add(arg);
            Process server = Process.Start(start);
            // These reads block until the child has written two lines, and only then does the
            // client start sending requests.
            server.StandardOutput.ReadLine();
            server.StandardOutput.ReadLine();
            GameRecorder.ResetEngine();
            Scenes.Register();
            Host.GoogleAccount = "chat@example.com";
            Host.PointHostsAt("127.0.0.1:" + httpPort);
            Host.LoadScene("Splash");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            visualiser = ChatFlow.JoinMatch();
            Visualiser joined = visualiser;
            // All four seats must be filled before a test starts chatting.
            Assert.True(ChatFlow.Play(() => joined.NumberOfPlayers == 4, 30));
            return server;
        }

        private static void Stop(Process server)
        {
            NetworkClient.Disconnect();
            // Kill(true) also ends the child's own child processes, and WaitForExit blocks until
            // the process is gone.
            server.Kill(true);
            server.WaitForExit();
        }

        private static int Coins()
        {
            // Coins starts at -1, so Play can tell when LoadData has called back with the user's
            // balance.
            int coins = -1;
            UserController.Instance.LoadData().Done((success, user) => coins = user.coin);
            ChatFlow.Play(() => coins >= 0, 10);
            return coins;
        }

        [Fact]
        public void SentenceEmojiAndGiftShowOverTheSeatTheyAreSentToAndTheGiftCostsCoins()
        {
            Process server = JoinMatch(out Visualiser visualiser);
            try
            {
                UserUiElements me = visualiser.UsersUiElements[0];
                // Seat 2 is a robot. The emoji is sent to it, and its balloon's reciverIndex must
                // name seat 2.
                UserUiElements robot = visualiser.UsersUiElements[2];
                int before = Coins();

                ChatFlow.Chat(visualiser, me, popup => Host.Tap(popup.SentenceCategoryContentTransform.GetComponentsInChildren<Button>().First(b => b.GetComponent<RTLTMPro.RTLTextMeshPro>().text == "Good luck!")));
                Assert.True(ChatFlow.Play(() => ChatFlow.Balloon<UnrestrictedChatBallon>(me)?.message.text == "Good luck!", 10));
                // The first emoji whose lock icon is not shown is the one tapped.
                ChatFlow.Chat(visualiser, robot, popup => Host.Tap(popup.EmojisContentTransform.GetComponentsInChildren<Button>().First(b => !b.GetComponent<EmojiRecordUi>().LockIcon.activeSelf)));
                Assert.True(ChatFlow.Play(() => ChatFlow.Balloon<InGameEmojiBallon>(robot) != null, 10));
                Assert.Equal(2, ChatFlow.Balloon<InGameEmojiBallon>(robot).reciverIndex);
                ChatFlow.Chat(visualiser, me, popup =>
                {
                    popup.GiftsContentTransform.GetComponentsInChildren<Toggle>().First().isOn = true;
                    Host.Tap(popup.SendGiftButton);
                });
                Assert.True(ChatFlow.Play(() => ChatFlow.Balloon<InGameGiftBallon>(me) != null, 10));
                // The gift costs exactly 10 coins.
                Assert.Equal(before - 10, Coins());
                // Up to 60 seconds is allowed for any robot seat to show a chat balloon of its
                // own.
                Assert.True(ChatFlow.Play(() => visualiser.UsersUiElements.Skip(1).Any(s => ChatFlow.Balloon<UnrestrictedChatBallon>(s) != null), 60));
            }
            finally
            {
                Stop(server);
            }
        }

        [Fact]
        public void FreeTextChatIsBoughtOnceAndATypedLineReachesTheSeats()
        {
            Process server = JoinMatch(out Visualiser visualiser);
            try
            {
                UserUiElements me = visualiser.UsersUiElements[0];
                // A line submitted before free text is bought must never appear over the seat.
                visualiser.ChatInput.onSubmit.Invoke("unpaid");

                ChatFlow.BuyAndSay(visualiser, "gl hf");

                Assert.True(visualiser.UnrestrictedChatPopup.FreeText.activeSelf);
                Assert.True(ChatFlow.Play(() => ChatFlow.Balloon<UnrestrictedChatBallon>(me)?.message.text == "gl hf", 10));
                Assert.DoesNotContain(me.GetComponentsInChildren<UnrestrictedChatBallon>(), b => b.message.text == "unpaid");
                // The expected balance is 100 less the first entry of TableFees.
                Assert.Equal(100 - DesignDataEndpoints.TableFees[0], Coins());
            }
            finally
            {
                Stop(server);
            }
        }
    }
}
