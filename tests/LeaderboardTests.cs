/*
 * Exercises the leaderboards and public profiles with three server accounts. The constructor signs
 * Bob and Carol in directly and gives Carol a one-member clan. It then starts the app from Splash,
 * so the account created there is Alice, the player running the client. Tests set trophies, XP or
 * match state on the server accounts before opening a board, then read its rows, the clan popup,
 * or a profile.
 */
using System;
using System.Linq;
using Example;
using GameServer;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LeaderboardTests : ServerTest
    {
        private ServerUser bob;
        private ServerUser carol;
        private ServerUser alice;

        /// <summary>
        /// Bob and Carol sign in first, Carol founds a clan; then Alice starts up to MainMenu.
        /// </summary>
        public LeaderboardTests()
        {

            // These sign-ins go through the client's requests before the app starts, so the
            // accounts exist on the server before Alice's is made.
            HttpTests.Answer(new GoogleLoginRequest("bob").SendRequest());
            HttpTests.Answer(new GoogleLoginRequest("carol").SendRequest());
            bob = server.State.Users.Values.Single(u => u.AccountKey == "bob");
            carol = server.State.Users.Values.Single(u => u.AccountKey == "carol");
            bob.name = "Bob";
            carol.name = "Carol";
            var clan = new ServerClan { id = 7, name = "Carols", description = "We play" };
            clan.Members.Add(carol.id);
            server.State.Clans[clan.id] = clan;

            Host.LoadScene("Splash");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            // Alice is the one account that is neither Bob nor Carol. Single fails if start-up
            // made no account or several.
            alice = server.State.Users.Values.Single(u => u != bob && u != carol);
            alice.name = "Alice";
        }

        private static PlayerRecordUi[] OpenWeekly()
        {
            var weekly = LeaderboardFlow.Find<PlayerLeaderboardScroll>(s => s.Type == LeaderBoardType.Weekly);
            weekly.gameObject.SetActive(true);
            return LeaderboardFlow.Rows<PlayerRecordUi>(weekly);
        }

        private static PublicProfilePopupUI ProfileOf(PlayerRecordUi row)
        {
            // Pressing the row asks for the profile. The popup is found first and then waited on
            // until its panel shows.
            row.Pressed_OnPlayerRecord();
            var profile = LeaderboardFlow.Find<PublicProfilePopupUI>(p => true);
            Assert.True(Host.RunUntil(() => profile.Panel.activeSelf, 10f));
            return profile;
        }

        [Fact]
        public void WeeklyLeaderboardListsUsersByWeeklyTrophiesAndMarksOwnRow()
        {
            bob.weeklytrophy = 5;
            carol.weeklytrophy = 40;
            carol.totaltrophy = 900;
            alice.weeklytrophy = 12;

            PlayerRecordUi[] rows = OpenWeekly();

            // Rows are ordered by weekly trophies (40, 12, 5), whatever the total trophies. Only
            // Alice's row, the client's own, is lit.
            Assert.Equal(new[] { carol.name, alice.name, bob.name }, rows.Select(r => r.UserName.text));
            Assert.Equal(new[] { "40", "12", "5" }, rows.Select(r => r.UserTrophy.text));
            Assert.Equal(new[] { false, true, false }, rows.Select(r => r.LitRecordBackground.activeSelf));
        }

        [Fact]
        public void ClanRowOpensThatClansInfoFromServer()
        {
            carol.totaltrophy = 300;
            var clans = LeaderboardFlow.Find<ClanLeaderboardScroll>(s => true);
            clans.gameObject.SetActive(true);
            // Carol's clan is the only clan, so exactly one row is expected.
            LeaderboardClanRecordUi row = LeaderboardFlow.Rows<LeaderboardClanRecordUi>(clans).Single();

            row.Pressed_OnClanRecord();

            Assert.True(Host.RunUntil(() => clans.ClanInfoPopup.Panel.activeSelf, 10f));
            Assert.Equal("Carols", clans.ClanInfoPopup.ClanName.text);
            Assert.Equal("300", clans.ClanInfoPopup.ClanTrophy.text);
            // The clan shows 300, the total set on Carol, and one member, as she is its only
            // member.
            Assert.Equal("1", clans.ClanInfoPopup.ClanMemberCount.text);
        }

        [Fact]
        public void TappedRowShowsThatUsersProfile()
        {
            carol.xp = 250;
            carol.totaltrophy = 900;

            PublicProfilePopupUI profile = ProfileOf(OpenWeekly().Single(r => r.UserName.text == carol.name));

            Assert.Equal(carol.name, profile.UserNameText.text);
            // An xp of 250 is expected to read as level 3.
            Assert.Equal("3", profile.UserLevelText.text);
            Assert.Equal("900", profile.UserTrophyText.text);
            Assert.Equal("Carols", profile.ClanRecordUi.ClanName.text);
        }

        [Fact]
        public void ProfileOfAUserInARunningMatchShowsTheGameInProgressAndItsTable()
        {
            // Carol is placed in a started no-group match at a beginner table. Her profile should
            // then say the game is in progress, and its detail should end with the mode and the
            // table.
            server.State.Playing[carol.id] = new MatchInfo
            {
                Match = new Match { state = Match.State.Started, group_mode = GameLauncher.GroupMode.NoGroup, starttime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                Usermatch = new[] { new Usermatch { user_id = carol.id, table_type = ServerConnectData.TableType.Beginner } }
            };

            PublicProfilePopupUI profile = ProfileOf(OpenWeekly().Single(r => r.UserName.text == carol.name));

            Assert.Equal(Localization.Get("Game_In_Progress"), profile.LastLoginText.text);
            Assert.True(Host.Tap(profile.GameDetailButton));
            Assert.Contains(Host.Texts(), t => t.EndsWith(Localization.Get("NoGroup") + ", " + Localization.Get("Beginners_Table")));
        }

        [Fact]
        public void ReportAfterYesReachesServerAndOwnProfileHasNoReportButton()
        {
            PlayerRecordUi[] rows = OpenWeekly();
            PublicProfilePopupUI profile = ProfileOf(rows.Single(r => r.UserName.text == bob.name));

            Assert.True(Host.Tap(profile.ReportNameButton.GetComponent<UnityEngine.UI.Button>()));
            Assert.True(Host.Tap(LeaderboardFlow.Find<MessageBox>(b => b.YesButton.gameObject.activeSelf).YesButton));

            Assert.True(Host.RunUntil(() => server.State.Reports.Count == 1, 10f));
            // The recorded report holds Alice's id, the field "name", Bob's name and id, and 0.
            Assert.Equal((alice.id, "name", bob.name, bob.id, 0ul), server.State.Reports.Single());
            Assert.Contains(Localization.Get("Report_Sent"), Host.Texts());

            profile.HidePopup();
            // The earlier popup reference is checked after Alice's own row is opened, and it has
            // no report button.
            ProfileOf(rows.Single(r => r.UserName.text == alice.name));
            Assert.False(profile.ReportNameButton.activeSelf);
        }
    }
}
