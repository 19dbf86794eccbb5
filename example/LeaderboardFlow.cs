/*
 * Prepares server data through direct requests, then checks the leaderboard screens against it.
 * Bob signs in, is named and takes a seat over a raw TCP connection that stays open to the end.
 * Carol then signs in, is named and founds a clan. After that the client starts from Splash, and
 * the weekly list, Bob's profile, the user's own profile and the clan list are opened and printed.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using StandIn;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Two more players sign in to the server, Bob takes a seat at a Beginner table until its match
    /// begins, and Carol founds a clan; then the user starts as in the default flow, opens the
    /// weekly leaderboard, Bob's profile (his match in progress, wherever his row is), reports the
    /// name, opens the user's own profile from its row, and a clan's info from the clan
    /// leaderboard. Prints what each shows.
    /// </summary>
    public static class LeaderboardFlow
    {
        /// <summary>
        /// Posts the form to Clans/createClan with the given name and a fixed badge, and answers
        /// through the promise of BaseRequest.
        /// </summary>
        private class CreateClanRequest : BaseRequest<ServerResponse>
        {
            private readonly string name;

            public CreateClanRequest(string name)
            {
                this.name = name;
            }

            public override ResponsePromise<ServerResponse> SendRequest()
            {
                SubmitRequest("Clans/createClan", "name=" + name + "&badge=badge_2");
                return Promise;
            }
        }

        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Answer(new GoogleLoginRequest("bob@example.com").SendRequest());
            // Bob's id is kept so his profile can later be opened directly, whatever row he is on.
            ulong bob = Answer(new UpdateUserProfileRequest("Bob").SendRequest()).userInfo.User.id;
            MultiplayerIpData.ServerInfo matches = null;
            // Takes the first server in the iran list. The wait below gives it 30 seconds.
            new GetMultiplayerIpRequest(VersionManager.GetNetworkVersion()).SendRequest().Done(resp => matches = resp.data.iran[0]);
            Host.RunUntil(() => matches != null, 30f);
            // The cookie is read while Bob is the signed-in account, before Carol's sign-in, so
            // the seat is taken as Bob.
            string cookie = HttpWebRequestSender.Instance.GetCookieString(new Uri(Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL()));
            TcpClient seat = OnlineFlow.Sit(matches.port, cookie, Board.BoardType.Players4Ludo, ServerConnectData.TableType.Beginner, GameLauncher.GroupMode.NoGroup);
            // ReadByte blocks until the server sends a byte or the stream ends, so the flow
            // continues only after that.
            seat.GetStream().ReadByte();
            Answer(new GoogleLoginRequest("carol@example.com").SendRequest());
            Answer(new UpdateUserProfileRequest("Carol").SendRequest());
            Answer(new CreateClanRequest("Carols").SendRequest());

            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Console.WriteLine("Signed in: " + UserLoginManager.Instance.IsLogin);

            var weekly = Find<PlayerLeaderboardScroll>(s => s.Type == LeaderBoardType.Weekly);
            weekly.gameObject.SetActive(true);
            PlayerRecordUi[] rows = Rows<PlayerRecordUi>(weekly);
            Console.WriteLine("Weekly leaderboard:");
            foreach (PlayerRecordUi row in rows)
                Console.WriteLine("  " + row.UserRank.text + ". " + row.UserName.text + " " + row.UserTrophy.text + (row.LitRecordBackground.activeSelf ? "  <- you" : ""));

            // Opened by id through ShowPopup rather than by a row tap.
            PublicProfilePopupUI profile = Profile(() => Find<PublicProfilePopupUI>(p => true).ShowPopup(bob));

            Host.Tap(profile.ReportNameButton.GetComponent<UnityEngine.UI.Button>());
            // The message box with a visible Yes button is the question about reporting the name.
            var box = Find<MessageBox>(b => b.YesButton.gameObject.activeSelf);
            Console.WriteLine("Asks: " + box.Message.text);
            Host.Tap(box.YesButton);
            Host.Frames(2);
            Console.WriteLine("Shows: " + Find<MessageBox>(b => true).Message.text);
            // The detail line is printed only when the tap succeeded.
            if (Host.Tap(profile.GameDetailButton))
                Console.WriteLine("Game detail: " + UnityEngine.Object.FindObjectsOfType<MessageBox>().Last().Message.text);
            profile.HidePopup();
            // The user's own profile comes from the one row with the lit background. Single throws
            // if there is none or more than one.
            Profile(rows.Single(r => r.LitRecordBackground.activeSelf).Pressed_OnPlayerRecord).HidePopup();

            var clans = Find<ClanLeaderboardScroll>(s => true);
            clans.gameObject.SetActive(true);
            LeaderboardClanRecordUi[] clanRows = Rows<LeaderboardClanRecordUi>(clans);
            Console.WriteLine("Clan leaderboard:");
            foreach (LeaderboardClanRecordUi row in clanRows)
                Console.WriteLine("  " + row.ClanRank.text + ". " + row.ClanName.text + " " + row.ClanTrophy.text);
            // clanRows is sorted top first, so this opens the top clan.
            clanRows[0].Pressed_OnClanRecord();
            var clanInfo = clans.ClanInfoPopup;
            Host.RunUntil(() => clanInfo.Panel.activeSelf, 10f);
            Console.WriteLine("Clan info: " + clanInfo.ClanName.text + ", " + clanInfo.ClanTrophy.text + " trophies, " + clanInfo.ClanMemberCount.text + " members");
            // Closing Bob's connection last keeps his seat in place through every profile view
            // above.
            seat.Close();
        }

        /// <summary>Opens a profile (as a row's tap does) and prints it.</summary>
        private static PublicProfilePopupUI Profile(Action open)
        {
            open();
            var profile = Find<PublicProfilePopupUI>(p => true);
            Host.RunUntil(() => profile.Panel.activeSelf, 10f);
            Console.WriteLine("Profile: " + profile.UserNameText.text + ", level " + profile.UserLevelText.text + ", " + profile.UserTrophyText.text + " trophies, last seen " + profile.LastLoginText.text
                + "; single games " + profile.SingleTotalGames.text + " (won " + profile.SingleTotalWins.text + "), team games " + profile.TeamTotalGames.text + " (won " + profile.TeamTotalWins.text + ")");
            return profile;
        }

        private static T Answer<T>(ResponsePromise<T> promise) where T : ServerResponse
        {
            // If the promise does not answer within 30 seconds, null is returned.
            T answer = null;
            promise.Done(resp => answer = resp);
            Host.RunUntil(() => answer != null, 30f);
            return answer;
        }

        /// <summary>Any live object's component of this type, shown or hidden.</summary>
        public static T Find<T>(Func<T, bool> match) where T : Component
        {
            // First throws when no object carries a matching component.
            return Host.Objects.Select(g => g.GetComponent<T>()).First(c => c != null && match(c));
        }

        /// <summary>Waits for the list's rows and gives them top to bottom.</summary>
        public static T[] Rows<T>(DynamicScroll scroll) where T : Component
        {
            Transform content = scroll.transform.Find("_contentRectTransform");
            Host.RunUntil(() => content.GetComponentsInChildren<T>().Length > 0, 10f);
            // A higher anchored y is higher on screen, so descending order gives top to bottom.
            // For example, rows at y -50 and -150 come back in that order.
            return content.GetComponentsInChildren<T>().OrderByDescending(r => ((RectTransform)r.transform).anchoredPosition.y).ToArray();
        }
    }
}
