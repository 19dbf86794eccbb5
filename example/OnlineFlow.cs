using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Mirror;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the default flow does (GAME_SERVER names a server started with a fast SPEED),
    /// enters the Beginner modern table from MainMenu and plays its seat to the ranked results,
    /// printing the user's coins on the server before and after. "classic team" then goes back to
    /// the menu and plays the Intermediate team table on a classic board; "concede" concedes the
    /// first match once play has begun.
    /// </summary>
    public static class OnlineFlow
    {
        public static void Run(string[] args)
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Host.Frames(2);
            PrintUser("before");
            MenuFlow.EnterTable("ModernButton", 0, "Alice");
            if (!Entered())
                return;
            PlayToResults(Console.WriteLine, args.Contains("concede"));
            PrintUser("after");
            foreach (string error in Host.Errors) Console.WriteLine("Error: " + error.Split('\n')[0]);
            if (!args.Contains("team"))
                return;

            Host.Tap(Visualiser.instance.WinnersPopup.transform.Find("BackToMenuButton").GetComponent<Button>());
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f);
            Host.Frames(2);
            MenuFlow.EnterTable(args.Contains("classic") ? "ClassicButton" : "ModernButton", 2, "Alice");
            if (!Entered())
                return;
            PlayToResults(Console.WriteLine, false);
            PrintUser("after");
        }

        public static void Start(OnlineGameLauncher.GameLaunchingData data)
        {
            var carrier = new DataCarrier();
            carrier.putValue("online_data_key", data);
            carrier.LoadScene("Game");
            Host.Frame();
        }

        /// <summary>
        /// Another user's seat: asks the match service (at the port that Servers/multiplayerIp
        /// names) for a match as the Game scene's client does, with that user's session cookie, and
        /// then only holds the connection; the first frame it gets is its seat, when the match
        /// begins, and closing it resigns.
        /// </summary>
        public static TcpClient Sit(int port, string cookie, Board.BoardType board, ServerConnectData.TableType table, GameLauncher.GroupMode group)
        {
            var client = new TcpClient("127.0.0.1", port);
            byte[] frame = MessagePacker.Frame(new ClientNetworkManager.JoinMatchMessage { boardType = board, tableType = table, groupMode = group, cookie = cookie });
            client.GetStream().Write(frame, 0, frame.Length);
            return client;
        }

        /// <summary>
        /// Whether the table was entered; if not, prints the box the menu shows instead.
        /// </summary>
        private static bool Entered()
        {
            if (Host.ActiveScene == "Game")
                return true;
            Console.WriteLine("Not entered: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<MessageBox>().Select(b => b.Title.text + ": " + b.Message.text)));
            return false;
        }

        private static void PrintUser(string when)
        {
            bool printed = false;
            UserController.Instance.LoadData().Done((success, user) =>
            {
                Console.WriteLine("User on the server " + when + ": " + user.name + ", " + user.coin + " coins, " + user.totaltrophy + " trophies, " + user.xp + " xp");
                printed = true;
            });
            Host.RunUntil(() => printed, 30f);
        }

        /// <summary>
        /// Runs frames (for at most two minutes of real time, as the server plays the other seats)
        /// until the results show, taps the dice and then the first marked piece for the user's
        /// seat, and prints the lobby; to concede, opens the menu after the user's first throw and
        /// confirms the quit. Returns the result rows ("rank name coins trophies", and "resigned").
        /// </summary>
        public static List<string> PlayToResults(Action<string> print, bool concede)
        {
            var data = (OnlineGameLauncher.GameLaunchingData)DataCarrier.CurrentDataCarrier.getValue("online_data_key");
            print("Match: " + data.boardType + ", " + data.groupMode + ", " + data.tableType);
            Visualiser visualiser = Visualiser.instance;
            string lobby = "";
            bool thrown = false;
            var clock = Stopwatch.StartNew();
            while (!visualiser.WinnersPopup.gameObject.activeSelf && clock.Elapsed < TimeSpan.FromMinutes(2))
            {
                Host.Frame();
                string shows = string.Join(" | ", Host.Texts(GameObject.Find("/Canvas/Lobby")));
                if (shows != lobby && shows != "")
                    print("Lobby shows: " + shows);
                lobby = shows;
                if (concede && thrown)
                {
                    Host.Tap(visualiser.MenuButton);
                    Host.Tap(visualiser.ExtraPopup.transform.Find("QuitButton").GetComponent<Button>());
                    ConcedeGamePopupUI popup = visualiser.ExtraPopup.concedeGamePopup;
                    print("Asked: " + popup.TitleText.text + ": " + popup.MessageText.text);
                    Host.Tap(popup.transform.Find("YesButton").GetComponent<Button>());
                    concede = false;
                }
                else if (Host.Tap(visualiser.DiceButton))
                    thrown = true;
                else
                    Host.Tap(visualiser.PiecesParent.GetComponentsInChildren<Button>().FirstOrDefault(b => b.interactable));
                Thread.Sleep(1);
            }

            print("Results: " + visualiser.WinnersPopup.TitleText.text);
            var results = visualiser.WinnersPopup.WinnersContent.GetComponentsInChildren<WinnerRowUi>().Select(row =>
                row.RankText.text + " " + row.WinnerNameText.text + " " + row.CoinValueText.text + " " + row.TrophyValueText.text + (row.ResignIcon.activeSelf ? " resigned" : "")).ToList();
            results.ForEach(print);
            return results;
        }
    }
}
