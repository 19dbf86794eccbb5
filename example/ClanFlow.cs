using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the player does (GAME_SERVER, GOOGLE_ACCOUNT), founds a clan on the server and
    /// has three more accounts (their own HTTP sessions) join it; opens the clan tab, edits the
    /// clan (a bad word and a phone number first), creates a two-against-two friendly match that
    /// the others join, and prints the list, the balloon and, once the match is full, the scene
    /// and the launch data.
    /// </summary>
    public static class ClanFlow
    {
        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            string server = Host.HostMap["game-server.example"];
            new UpdateUserProfileRequest("alice").SendRequest();
            string clan = null;
            HttpWebRequestSender.Instance.SendPostRequest(new HttpPostRequestData(
                Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL() + "Clans/createClan", "name=Founders",
                resp => clan = resp.Response));
            Host.RunUntil(() => clan != null, 30f);
            JToken founded = JObject.Parse(clan)["data"];
            Console.WriteLine("Founded: " + founded.ToString(Newtonsoft.Json.Formatting.None));
            string clanId = (string)founded["id"];
            var friends = new[] { "bob", "carol", "dave" }.Select(name => new Account(server, name)).ToArray();
            foreach (Account friend in friends)
                friend.Post("Clans/joinClan", "clan_id=" + clanId);

            Host.Tap(GameObject.Find("/Canvas/ClanTabButton").GetComponent<Button>());
            Host.Tap(GameObject.Find("/Canvas/ClanPage/EditClanOpenButton").GetComponent<Button>());
            var edit = UnityEngine.Object.FindObjectOfType<EditClanPopupUi>();
            Host.RunUntil(() => edit.DetailsGameobject.activeSelf, 30f);
            Console.WriteLine("Edit popup: " + edit.ClanNameInputField.text + ", badge " + edit.ClanBadgeImage.sprite.name + ", trophies " + edit.RequireTrophyText.text);
            foreach (string name in new[] { "Stupid Owls", "Call 0912 345 ۶۷۸۹" })
            {
                edit.ClanNameInputField.text = name;
                Host.Tap(edit.EditClanButtonLoading.button);
                MessageBox box = UnityEngine.Object.FindObjectsOfType<MessageBox>().Last();
                Console.WriteLine("Save \"" + name + "\": " + box.Message.text);
                Host.Tap(box.OkButton);
                Host.Frame();
            }
            edit.ClanNameInputField.text = "Night Owls";
            edit.ClanDescriptionInputField.text = "We play at night.";
            Host.Tap(edit.ClanBadgeButton);
            Host.Tap(GameObject.Find("/Canvas/ClanPage/EditClanPopup/SelectBadgePopup/Badge 3").GetComponent<Button>());
            Host.Tap(GameObject.Find("/Canvas/ClanPage/EditClanPopup/MoreTrophyButton").GetComponent<Button>());
            Host.Tap(GameObject.Find("/Canvas/ClanPage/EditClanPopup/MoreTrophyButton").GetComponent<Button>());
            Host.Tap(edit.EditClanButtonLoading.button);
            Host.RunUntil(() => !edit.gameObject.activeSelf, 30f);
            Console.WriteLine("Server keeps: " + friends[0].Post("Clans/getMyClan", "")["data"]["Clan"].ToString(Newtonsoft.Json.Formatting.None));

            var list = UnityEngine.Object.FindObjectOfType<FriendlyMatchListManager>();
            Host.Tap(list.newFriendlyGameButton);
            Host.RunUntil(() => list.createNewFriendlyClanUi.gameObject.activeSelf, 30f);
            list.createNewFriendlyClanUi.TeamToggle.isOn = true;
            Host.Tap(list.createNewFriendlyClanUi.CreateButtonLoading.button);
            Host.RunUntil(() => list.friendlyMatchTopBalloon.gameObject.activeSelf, 30f);
            string matchId = (string)friends[0].Post("Clans/getFriendlyMatches", "clan_id=" + clanId)["data"][0]["FriendlyMatch"]["id"];
            Console.WriteLine("bob joins team 1: " + friends[0].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=1")["status"]);
            Host.RunUntil(() => Host.Texts(list.friendlyMatchTopBalloon.gameObject).Any(t => t.Contains("2 of")), 30f);
            foreach (FriendlyMatchRecord record in list.chatRoot.GetComponentsInChildren<FriendlyMatchRecord>())
                Console.WriteLine("Row: " + string.Join(" | ", Host.Texts(record.gameObject)));
            Console.WriteLine("Balloon: " + string.Join(" | ", Host.Texts(list.friendlyMatchTopBalloon.gameObject)) + "; waiting matches: " + list.ballonManager.CountLabel.text);

            friends[1].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=0");
            friends[2].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=1");
            Host.RunUntil(() => Host.ActiveScene == "Game", 30f);
            var launch = (OnlineGameLauncher.GameLaunchingData)DataCarrier.CurrentDataCarrier.getValue("online_data_key");
            Console.WriteLine("Scene: " + Host.ActiveScene + "; launch: " + launch.boardType + ", " + launch.groupMode + ", " + launch.tableType + ", colour " + launch.selectedColor);
        }

        /// <summary>
        /// Another player's account, signed in on its own HTTP session.
        /// </summary>
        private class Account
        {
            private readonly HttpClient http;

            public Account(string server, string name)
            {
                http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://" + server + "/") };
                Post("Authgoogles/mobileGoogleLogin", "id_token=" + name);
                Post("Users/updateProfile", "name=" + name);
            }

            public JObject Post(string path, string body)
            {
                var content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                return JObject.Parse(http.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
