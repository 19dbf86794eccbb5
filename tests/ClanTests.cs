/*
 * Exercises the clan tab against a server whose state the tests edit directly. One test instead
 * runs against a child-process server that plays real matches. The constructor signs in through
 * the Splash scene, renames the single user, founds a clan for that user and opens the clan tab.
 * Match and Join then add members and seats to the server's friendly matches, and the tests poll
 * List and Rows until the UI reflects them. Changes to server.State are made inside
 * lock(server.State), since the server serves requests against the same objects.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using Example;
using GameServer;
using Mirror;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ClanTests : ServerTest
    {
        /// <summary>
        /// The signed-in user and their clan are live objects in server.State, so changes made
        /// through the UI show up on them directly.
        /// </summary>
        private ServerUser alice;
        private ServerClan clan;

        /// <summary>
        /// Starts as the player does, signed in as a member of the clan "Founders", and opens the
        /// clan tab.
        /// </summary>
        public ClanTests()
        {
            Host.LoadScene("Splash");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            // Single fails unless sign-in produced exactly one user.
            lock (server.State)
            {
                alice = server.State.Users.Values.Single();
                alice.name = "alice";
                clan = server.State.CreateClan("Founders", alice);
            }
            // The tab is opened only after the clan exists on the server.
            Host.Tap(GameObject.Find("/Canvas/ClanTabButton").GetComponent<Button>());
        }

        /// <summary>
        /// List and Rows look the objects up again on each read, so they keep up with rows that are
        /// rebuilt.
        /// </summary>
        private FriendlyMatchListManager List => UnityEngine.Object.FindObjectOfType<FriendlyMatchListManager>();

        private FriendlyMatchRecord[] Rows => List.chatRoot.GetComponentsInChildren<FriendlyMatchRecord>();

        /// <summary>A clan member waiting in a new match of the clan, as the server keeps it.</summary>
        private ServerFriendlyMatch Match(int groupMode, params (string name, int group)[] seats)
        {
            lock (server.State)
            {
                // Ids come from NextFriendlyMatchId, which advances on each call. Each match is a
                // four-player "modern" one, and groupMode is 1 for team play and 0 for none, as
                // the tests below use it.
                var match = new ServerFriendlyMatch { id = server.State.NextFriendlyMatchId++, player = 4, type = "modern", group_mode = groupMode, require_player = 4 };
                foreach (var seat in seats)
                {
                    // Each seated user is found or created by name and added to the clan members
                    // before taking the seat.
                    ServerUser user = server.State.FindOrCreateAccount(seat.name);
                    user.name = seat.name;
                    clan.Members.Add(user.id);
                    match.Seats.Add(new ServerFriendlyMatch.Seat { UserId = user.id, Group = seat.group, LastFresh = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
                }
                clan.FriendlyMatches.Add(match);
                return match;
            }
        }

        /// <summary>
        /// Join takes no lock, so callers hold lock(server.State) around it.
        /// </summary>
        private static void Join(ServerFriendlyMatch match, ServerUser user, int group)
        {
            match.Seats.Add(new ServerFriendlyMatch.Seat { UserId = user.id, Group = group, LastFresh = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
        }

        [Fact]
        public void EditClanRefusesBadWordAndPhoneNumberThenServerKeepsNameDescriptionAndTrophyStep()
        {
            Host.Tap(GameObject.Find("/Canvas/ClanPage/EditClanOpenButton").GetComponent<Button>());
            var edit = UnityEngine.Object.FindObjectOfType<EditClanPopupUi>();
            Assert.True(Host.RunUntil(() => edit.DetailsGameobject.activeSelf, 30f));
            Assert.Equal("Founders", edit.ClanNameInputField.text);

            // Each bad name must be refused with its localized message before the clan changes.
            // The second name's digit run is the phone-number case.
            foreach (var (name, message) in new[] { ("stupid owls", "Bad_Word_Message"), ("Owls ۰۹۱۲۳۴۵۶۷۸۹", "No_PhoneNumber_Message") })
            {
                edit.ClanNameInputField.text = name;
                Assert.True(Host.Tap(edit.EditClanButtonLoading.button));
                Assert.Equal(Localization.Get(message), UnityEngine.Object.FindObjectsOfType<MessageBox>().Last().Message.text);
                // The box is dismissed and a frame is run before the next attempt, so Last() then
                // finds that attempt's message box.
                Host.Tap(UnityEngine.Object.FindObjectsOfType<MessageBox>().Last().OkButton);
                Host.Frame();
            }
            edit.ClanNameInputField.text = "Night Owls";
            edit.ClanDescriptionInputField.text = "Tea & biscuits";
            // Two presses are expected to raise the required trophies to 200.
            edit.Pressed_MoreTrophyButton();
            edit.Pressed_MoreTrophyButton();
            Assert.True(Host.Tap(edit.EditClanButtonLoading.button));

            Assert.True(Host.RunUntil(() => !edit.gameObject.activeSelf, 30f));
            Assert.Equal("Night Owls", clan.name);
            Assert.Equal("Tea & biscuits", clan.description);
            Assert.Equal(200, clan.require_trophy);
        }

        [Fact]
        public void CreatedMatchShowsInListWithJoinedPlayerAndBalloon()
        {
            // Creating a match through the UI stores it on the server, and the top balloon appears
            // once the client lists it.
            Host.Tap(List.newFriendlyGameButton);
            Assert.True(Host.RunUntil(() => List.createNewFriendlyClanUi.gameObject.activeSelf, 30f));
            Assert.True(Host.Tap(List.createNewFriendlyClanUi.CreateButtonLoading.button));
            Assert.True(Host.RunUntil(() => List.friendlyMatchTopBalloon.gameObject.activeSelf, 30f));
            // A second member is seated in team 1 of the only match directly in server state, and
            // the client has to pick this up on its own.
            lock (server.State)
            {
                ServerUser bob = server.State.FindOrCreateAccount("bob");
                bob.name = "bob";
                clan.Members.Add(bob.id);
                Join(clan.FriendlyMatches.Single(), bob, 1);
            }

            // The expected balloon text is the localized format filled with 2 players of 4.
            string balloon = string.Format(Localization.Get("FriendlyMatchPlayers"), 2, 4);
            Assert.True(Host.RunUntil(() => List.friendlyMatchTopBalloon.PlayersLabel.text == balloon, 30f));
            // Skip(1) leaves out the row's first text before the player names are compared in
            // order.
            Assert.Equal(new[] { alice.name, "bob" }, Host.Texts(Rows.Single().gameObject).Skip(1));
            Assert.Equal("1", List.ballonManager.CountLabel.text);
            // The new-match button stays disabled once the user has created a match.
            Assert.False(List.newFriendlyGameButton.interactable);
        }

        [Fact]
        public void MatchGoneFromServerLeavesListAndBalloonCount()
        {
            // Two matches are made, one member each. Removing the first on the server must bring
            // both the rows and the balloon count from 2 down to 1.
            ServerFriendlyMatch first = Match(0, ("bob", 0));
            Match(0, ("carol", 1));
            Assert.True(Host.RunUntil(() => Rows.Length == 2, 30f));
            Assert.Equal("2", List.ballonManager.CountLabel.text);

            lock (server.State)
                clan.FriendlyMatches.Remove(first);

            Assert.True(Host.RunUntil(() => Rows.Length == 1, 30f));
            Assert.Contains("carol", Host.Texts(Rows[0].gameObject));
            Assert.Equal("1", List.ballonManager.CountLabel.text);
        }

        [Fact]
        public void ReopenedClanPageShowsTheMatchesAgain()
        {
            Match(0, ("bob", 0));
            Assert.True(Host.RunUntil(() => Rows.Length == 1, 30f));
            // The page is the list's parent. Hiding it for a frame and showing it again must bring
            // the single row back.
            GameObject page = List.transform.parent.gameObject;

            page.SetActive(false);
            Host.Frame();
            page.SetActive(true);

            Assert.True(Host.RunUntil(() => Rows.Length == 1, 30f));
        }

        [Fact]
        public void JoinOffersOnlyTeamsWithRoomAndSeatsUserInChosenTeam()
        {
            // In team mode with two members already in team 0, only the blue button is offered,
            // and tapping it seats the user in group 1.
            ServerFriendlyMatch match = Match(1, ("bob", 0), ("carol", 0));
            Assert.True(Host.RunUntil(() => Rows.Length == 1, 30f));
            FriendlyMatchRecord row = Rows[0];
            var loading = row.joinButton.GetComponent<LoadingButtonView>();

            // The loading view is put into loading state by hand and the join handler is called
            // directly, and the last wait checks that the join button becomes interactable again.
            loading.ShowLoading();
            row.Pressed_JoinButton(loading);

            Assert.True(row.TeamChooseRoot.activeSelf);
            Assert.False(row.RedTeamButton.gameObject.activeSelf);
            Assert.True(row.BlueTeamButton.gameObject.activeSelf);
            Assert.False(row.YellowTeamButton.gameObject.activeSelf);
            Assert.True(Host.Tap(row.BlueTeamButton));
            // The seat lookup runs under the lock because the server may change the seat list at
            // the same time.
            Assert.True(Host.RunUntil(() => { lock (server.State) return match.Seats.Any(s => s.UserId == alice.id); }, 30f));
            Assert.Equal(1, match.Seats.Single(s => s.UserId == alice.id).Group);
            Assert.True(Host.RunUntil(() => row.joinButton.interactable, 1f));
        }

        [Fact]
        public void JoinAndLeaveButtonsOfARecordSeatTheUserInAMatchWithoutTeamsAndFreeTheSeat()
        {
            ServerFriendlyMatch match = Match(0, ("bob", 0));
            Assert.True(Host.RunUntil(() => Rows.Length == 1, 30f));
            FriendlyMatchRecord row = Rows[0];

            // Join and leave are tapped in turn. Each wait is for the opposite button to become
            // active, and the server's seats are then checked under the lock.
            Assert.True(Host.Tap(row.joinButton));
            Assert.True(Host.RunUntil(() => row.leaveButton.isActiveAndEnabled, 30f));
            lock (server.State)
                Assert.Contains(match.Seats, s => s.UserId == alice.id);
            Assert.True(Host.Tap(row.leaveButton));

            Assert.True(Host.RunUntil(() => row.joinButton.isActiveAndEnabled, 30f));
            lock (server.State)
                Assert.DoesNotContain(match.Seats, s => s.UserId == alice.id);

            // SetData(null) must clear the row by hiding the join button and removing the member's
            // name.
            row.SetData(null);
            Assert.False(row.joinButton.gameObject.activeSelf);
            Assert.DoesNotContain("bob", Host.Texts(row.gameObject));
        }

        [Fact]
        public void FullMatchOfTheUserLoadsGameWithFriendlyLaunchData()
        {
            // Seating the user as the fourth player fills the match, and the client must then load
            // the Game scene by itself, with its launch data stored under online_data_key.
            ServerFriendlyMatch match = Match(1, ("bob", 0), ("carol", 1), ("dave", 1));
            lock (server.State)
                Join(match, alice, 0);

            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Game", 30f));
            var launch = (OnlineGameLauncher.GameLaunchingData)DataCarrier.CurrentDataCarrier.getValue("online_data_key");
            Assert.Equal(ServerConnectData.TableType.Friendly, launch.tableType);
            // group_mode 1 with four players gives TwoVsTwo, and four players give the four-player
            // board.
            Assert.Equal(GameLauncher.GroupMode.TwoVsTwo, launch.groupMode);
            Assert.Equal(Board.BoardType.Players4Ludo, launch.boardType);
        }

        /// <summary>
        /// Against the server stand-in as a child process, which runs the matches: bob and carol
        /// choose team 0, alice and dave team 1, and the seats are not taken in that order.
        /// </summary>
        [Fact]
        public void FriendlyTeamMatchSeatsEachMemberInTheTeamTheyChose()
        {
            // A separate child server on a free port plays this match, so the engine is reset and
            // sign-in is repeated against it.
            int port = OnlineTests.FreePort();
            Process child = OnlineTests.StartServer(port);
            try
            {
                GameRecorder.ResetEngine();
                Scenes.Register();
                Host.PointHostsAt("127.0.0.1:" + port);
                Host.LoadScene("Splash");
                Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
                // The profile and the clan are set up by HTTP posts from the client's session, and
                // each other account posts with a session of its own.
                ClanFlow.Post("Users/updateProfile", "name=alice");
                string clanId = (string)ClanFlow.Post("Clans/createClan", "name=Founders")["data"]["id"];
                var others = new[] { "bob", "carol", "dave" }.Select(name => new ClanFlow.Account("127.0.0.1:" + port, name)).ToArray();
                foreach (ClanFlow.Account other in others)
                    other.Post("Clans/joinClan", "clan_id=" + clanId);
                string matchId = (string)others[0].Post("Clans/createFriendlyMatch", "player=4&type=modern&group_mode=1&require_player=4")["data"]["FriendlyMatch"]["id"];
                // Seats are taken in the order creator (team 0), client (team 1), second member
                // (team 0), third member (team 1), which differs from team order.
                ClanFlow.Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=1");
                others[1].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=0");
                others[2].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=1");
                // Opening the clan tab lets the client find the full match and launch the Game
                // scene.
                Host.Tap(GameObject.Find("/Canvas/ClanTabButton").GetComponent<Button>());
                Assert.True(Host.RunUntil(() => Host.ActiveScene == "Game", 30f));

                var launch = (OnlineGameLauncher.GameLaunchingData)DataCarrier.CurrentDataCarrier.getValue("online_data_key");
                // Each other account sits with its own cookie on the match port the server reports
                // to it, using the client's launch data.
                TcpClient[] seats = others.Select(o => OnlineFlow.Sit((int)o.Post("Servers/multiplayerIp", "")["data"]["iran"][0]["port"], o.Cookie, launch.boardType, launch.tableType, launch.groupMode)).ToArray();
                NetworkPlayer[] players = null;
                Assert.True(Host.RunUntil(() => (players = UnityEngine.Object.FindObjectsOfType<NetworkPlayer>()).Length == 4, 30f));
                // Sorting "group name" strings makes the check independent of seat order.
                Assert.Equal(new[] { "0 bob", "0 carol", "1 alice", "1 dave" }, players.Select(p => p.PlayerDataObject.GroupNumber + " " + p.PlayerDataObject.name).OrderBy(p => p));
                foreach (TcpClient seat in seats)
                    seat.Close();
            }
            finally
            {
                // The client disconnects before the child is killed and waited for, even when an
                // assertion failed.
                NetworkClient.Disconnect();
                child.Kill(true);
                child.WaitForExit();
            }
        }
    }
}
