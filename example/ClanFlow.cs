using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the player does (GAME_SERVER, GOOGLE_ACCOUNT), founds a clan on the server (or
    /// keeps the one an earlier run founded) and has three more accounts (their own HTTP sessions)
    /// join it; opens the clan tab, edits the clan (a bad word and a phone number first). bob
    /// creates a two-against-two friendly match; the user joins it with the record's join button,
    /// leaves it with its leave button and joins again, the others fill it, and the flow prints the
    /// list, the balloon and, once the match is full, the scene and the launch data. The others
    /// then take their seats at the match service, the lobby shows everyone in one game and the
    /// seats show who plays in which team, they resign and the user plays to the results;
    /// everyone's coins and trophies on the server are printed before and after.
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
            JToken founded = Post("Clans/createClan", "name=Founders")["data"];
            if (!founded.HasValues)
                founded = Post("Clans/getMyClan", "")["data"]["Clan"];
            Console.WriteLine("Clan: " + founded.ToString(Newtonsoft.Json.Formatting.None));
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
            string matchId = (string)friends[0].Post("Clans/createFriendlyMatch", "player=4&type=modern&group_mode=1&require_player=4")["data"]["FriendlyMatch"]["id"];
            FriendlyMatchRecord record = null;
            Host.RunUntil(() => (record = list.chatRoot.GetComponentsInChildren<FriendlyMatchRecord>().FirstOrDefault(r => r.friendlyMatch_Id.ToString() == matchId)) != null, 30f);
            Host.Tap(record.joinButton);
            Host.Tap(record.BlueTeamButton);
            Host.RunUntil(() => record.leaveButton.isActiveAndEnabled, 30f);
            Console.WriteLine("alice joins team 1 with the join button: " + string.Join(" | ", Host.Texts(record.gameObject)));
            Host.Tap(record.leaveButton);
            Host.RunUntil(() => record.joinButton.isActiveAndEnabled && record.joinButton.interactable, 30f);
            Console.WriteLine("alice leaves with the leave button: " + string.Join(" | ", Host.Texts(record.gameObject)));
            Host.Tap(record.joinButton);
            Host.Tap(record.BlueTeamButton);
            Host.RunUntil(() => Host.Texts(list.friendlyMatchTopBalloon.gameObject).Any(t => t.Contains("2 of")), 30f);
            Console.WriteLine("Balloon: " + string.Join(" | ", Host.Texts(list.friendlyMatchTopBalloon.gameObject)) + "; waiting matches: " + list.ballonManager.CountLabel.text);

            string before = Purses(friends);
            friends[1].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=0");
            friends[2].Post("Clans/joinFriendlyMatch", "friendly_match_id=" + matchId + "&group_number=1");
            Host.RunUntil(() => Host.ActiveScene == "Game", 30f);
            var launch = (OnlineGameLauncher.GameLaunchingData)DataCarrier.CurrentDataCarrier.getValue("online_data_key");
            Console.WriteLine("Scene: " + Host.ActiveScene + "; launch: " + launch.boardType + ", " + launch.groupMode + ", " + launch.tableType + ", colour " + launch.selectedColor);

            int port = (int)friends[0].Post("Servers/multiplayerIp", "")["data"]["iran"][0]["port"];
            TcpClient[] seats = friends.Select(f => OnlineFlow.Sit(port, f.Cookie, launch.boardType, launch.tableType, launch.groupMode)).ToArray();
            List<string> shown = null;
            ChatFlow.Play(() => (shown = Host.Texts(GameObject.Find("/Canvas/Lobby"))).Count == seats.Length + 1, 60);
            Console.WriteLine("One game seats: " + string.Join(", ", shown) + "; the others resign");
            Console.WriteLine("Teams: " + string.Join("; ", UnityEngine.Object.FindObjectsOfType<NetworkPlayer>().GroupBy(p => p.PlayerDataObject.GroupNumber).OrderBy(team => team.Key)
                .Select(team => "team " + team.Key + ": " + string.Join(", ", team.OrderBy(p => p.State.playerIndex).Select(p => p.PlayerDataObject.name)))));
            foreach (TcpClient seat in seats)
                seat.Close();
            OnlineFlow.PlayToResults(Console.WriteLine, false);
            Console.WriteLine("Coins and trophies before: " + before);
            Console.WriteLine("Coins and trophies after: " + Purses(friends));
        }

        /// <summary>
        /// A POST on the user's own session, as the game's requests send it.
        /// </summary>
        public static JObject Post(string path, string body)
        {
            string answer = null;
            HttpWebRequestSender.Instance.SendPostRequest(new HttpPostRequestData(
                Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL() + path, body, resp => answer = resp.Response));
            Host.RunUntil(() => answer != null, 30f);
            return JObject.Parse(answer);
        }

        /// <summary>
        /// The coins and trophies that the server keeps for the user and the others.
        /// </summary>
        private static string Purses(Account[] friends)
        {
            return string.Join(", ", new[] { Post("Clans/getMyClan", "") }.Concat(friends.Select(f => f.Post("Clans/getMyClan", "")))
                .Select(answer => answer["userInfo"]["User"]).Select(u => u["name"] + " " + u["coin"] + "/" + u["totaltrophy"]));
        }

        /// <summary>
        /// Another player's account, signed in on its own HTTP session.
        /// </summary>
        public class Account
        {
            private readonly HttpClient http;
            private readonly CookieContainer cookies = new CookieContainer();

            public Account(string server, string name)
            {
                http = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = new Uri("http://" + server + "/") };
                Post("Authgoogles/mobileGoogleLogin", "id_token=" + name);
                Post("Users/updateProfile", "name=" + name);
            }

            public string Cookie => cookies.GetCookieHeader(http.BaseAddress);

            public JObject Post(string path, string body)
            {
                var content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                return JObject.Parse(http.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
