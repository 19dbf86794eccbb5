/*
 * Checks two chat actions against the in-process server of ServerTest. One is buying free-text
 * chat through the Game scene's paywall, and the other is the block, friend-request and report
 * actions of the chat's extra popup. Each test signs in, loads the Game scene, taps the UI and
 * then waits until server.State records the result.
 */
using System.Linq;
using GameServer;
using StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The chat's server calls that need no match, against the server in this process.
    /// </summary>
    public class ChatServerTests : ServerTest
    {
        [Fact]
        public void FreeTextChatAfterTheFreeOfferIsBoughtWithCoins()
        {
            ServerUser alice = SignIn();
            // Marking in_game_chat as 1 makes the paywall hide its free-text offer, so the tap
            // below buys with coins.
            alice.in_game_chat = 1;
            Host.LoadScene("Game");
            Visualiser visualiser = Visualiser.instance;
            UnrestrictedChatPopupUi paywall = visualiser.UnrestrictedChatPopup;

            Host.Tap(visualiser.ChatInputButton);
            Assert.True(Host.RunUntil(() => paywall.gameObject.activeSelf, 5f));
            Assert.False(paywall.FreeText.activeSelf);
            Host.Tap(paywall.LoadingButtonView.button);

            Assert.True(Host.RunUntil(() => visualiser.ChatInput.isFocused, 5f));
            Assert.Equal(70, alice.coin);
        }

        [Fact]
        public void BlockFriendRequestAndReportFromTheChatAreRecordedByTheServer()
        {
            ServerUser alice = SignIn();
            ServerUser bob = server.State.FindOrCreateAccount("bob");
            Host.LoadScene("Game");
            InGameChatExtraPopupUi extra = Visualiser.instance.ChatPopup.inGameChatExtraPopup;
            // Tap only finds a named child button of the popup, and Host.Tap does the tapping.
            Button Tap(string name) => extra.transform.Find(name).GetComponent<Button>();
            // Open waits for the popup to close before showing it again for the same message, so
            // each action starts from a newly shown popup.
            void Open()
            {
                Assert.True(Host.RunUntil(() => !extra.gameObject.activeSelf, 5f));
                extra.ShowPopup(Visualiser.instance.ChatPopup.ExtraButton, bob.id, "bob", "Bye!\n");
            }

            Open();
            Host.Tap(Tap("BlockButton"));
            // A block is stored as the (blocker, blocked) pair, and the reopened popup must then
            // show the block icon.
            Assert.True(Host.RunUntil(() => server.State.Blocks.Contains((alice.id, bob.id)), 10f));
            Open();
            Assert.True(extra.BlockIconGameobject.activeSelf);
            Host.Tap(Tap("FriendRequestButton"));
            // The friend request and the report each ask for confirmation, and Single requires
            // exactly one MessageBox with a visible Yes button.
            Assert.True(Host.Tap(UnityEngine.Object.FindObjectsOfType<MessageBox>().Single(b => b.YesButton.gameObject.activeSelf).YesButton));
            Host.Frame();
            Host.Tap(Tap("ReportButton"));
            Assert.True(Host.Tap(UnityEngine.Object.FindObjectsOfType<MessageBox>().Single(b => b.YesButton.gameObject.activeSelf).YesButton));

            Assert.True(Host.RunUntil(() => server.State.Reports.Count == 1 && server.State.FriendRequests.Count == 1, 10f));
            Assert.Equal((alice.id, bob.id), server.State.FriendRequests[0]);
            // A report carries the reporter, the source "inGameChat", the message text, the
            // reported user and a final 0.
            Assert.Equal((alice.id, "inGameChat", "Bye!\n", bob.id, 0ul), server.State.Reports[0]);
            Open();
            // Blocking a user who is already blocked removes the block, which leaves Blocks empty.
            Host.Tap(Tap("BlockButton"));
            Assert.True(Host.RunUntil(() => server.State.Blocks.Count == 0, 10f));
        }
    }
}
