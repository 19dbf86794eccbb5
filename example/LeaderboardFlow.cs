using System;
using System.Linq;
using StandIn;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Two more players sign in to the server and one of them founds a clan; then the user starts
    /// as in the default flow, opens the weekly leaderboard, a player's profile, reports the name,
    /// and opens a clan's info from the clan leaderboard. Prints what each shows.
    /// </summary>
    public static class LeaderboardFlow
    {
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
            Answer(new UpdateUserProfileRequest("Bob").SendRequest());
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

            PlayerRecordUi other = rows.First(r => !r.LitRecordBackground.activeSelf);
            other.Pressed_OnPlayerRecord();
            var profile = Find<PublicProfilePopupUI>(p => true);
            Host.RunUntil(() => profile.Panel.activeSelf, 10f);
            Console.WriteLine("Profile: " + profile.UserNameText.text + ", level " + profile.UserLevelText.text + ", " + profile.UserTrophyText.text + " trophies, last seen " + profile.LastLoginText.text);

            Host.Tap(profile.ReportNameButton.GetComponent<UnityEngine.UI.Button>());
            var box = Find<MessageBox>(b => b.YesButton.gameObject.activeSelf);
            Console.WriteLine("Asks: " + box.Message.text);
            Host.Tap(box.YesButton);
            Host.Frames(2);
            Console.WriteLine("Shows: " + Find<MessageBox>(b => true).Message.text);
            profile.HidePopup();

            var clans = Find<ClanLeaderboardScroll>(s => true);
            clans.gameObject.SetActive(true);
            LeaderboardClanRecordUi[] clanRows = Rows<LeaderboardClanRecordUi>(clans);
            Console.WriteLine("Clan leaderboard:");
            foreach (LeaderboardClanRecordUi row in clanRows)
                Console.WriteLine("  " + row.ClanRank.text + ". " + row.ClanName.text + " " + row.ClanTrophy.text);
            clanRows[0].Pressed_OnClanRecord();
            var clanInfo = clans.ClanInfoPopup;
            Host.RunUntil(() => clanInfo.Panel.activeSelf, 10f);
            Console.WriteLine("Clan info: " + clanInfo.ClanName.text + ", " + clanInfo.ClanTrophy.text + " trophies, " + clanInfo.ClanMemberCount.text + " members");
        }

        private static void Answer<T>(ResponsePromise<T> promise) where T : ServerResponse
        {
            bool done = false;
            promise.Done(resp => done = true);
            Host.RunUntil(() => done, 30f);
        }

        /// <summary>Any live object's component of this type, shown or hidden.</summary>
        public static T Find<T>(Func<T, bool> match) where T : Component
        {
            return Host.Objects.Select(g => g.GetComponent<T>()).First(c => c != null && match(c));
        }

        /// <summary>Waits for the list's rows and gives them top to bottom.</summary>
        public static T[] Rows<T>(DynamicScroll scroll) where T : Component
        {
            Transform content = scroll.transform.Find("_contentRectTransform");
            Host.RunUntil(() => content.GetComponentsInChildren<T>().Length > 0, 10f);
            return content.GetComponentsInChildren<T>().OrderByDescending(r => ((RectTransform)r.transform).anchoredPosition.y).ToArray();
        }
    }
}
