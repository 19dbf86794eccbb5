using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the default flow does, then an offline game as the main menu's button would start
    /// it, e.g. `offline Players4Ludo NoGroup Ai,Ai,Human,Ai`: plays it to the results, tapping for
    /// the human seats, prints what the player reads, then goes back to the menu. A fifth argument N
    /// stops at a human seat's throw after N throws (the game is saved); "continue" there goes on
    /// from the save.
    /// </summary>
    public static class OfflineFlow
    {
        public static void Run(string[] args)
        {
            Host.FrameStep = 0.1f;
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Host.Frames(2);
            bool resume = args.Length > 4 && args[4] == "continue";
            Start(new OfflineGameLauncher.GameLaunchingData
            {
                boardType = Enum.Parse<Board.BoardType>(args[1]),
                groupMode = Enum.Parse<GameLauncher.GroupMode>(args[2]),
                playerTypes = args[3].Split(',').Select(Enum.Parse<Player.PlayerType>).ToArray(),
                isContinue = resume,
            });
            if (args.Length > 4 && args[4] == "menu")
            {
                InGameMenuFlow.Run();
                return;
            }
            if (args.Length > 4 && !resume)
            {
                int throws = 0, stopAfter = int.Parse(args[4]);
                Play(line => { throws += line.Contains(" throws ") ? 1 : 0; Console.WriteLine(line); },
                    () => throws >= stopAfter && Visualiser.instance.DiceButton.gameObject.activeSelf, Host.Tap);
                Console.WriteLine("Stopped before a throw of " + Turn() + "; saved in " + Host.PersistentDataPath);
                Console.WriteLine("Board: " + Board());
                return;
            }
            if (resume)
                Console.WriteLine("Board: " + Board());
            PlayToResults(Console.WriteLine);
            Host.Tap(Visualiser.instance.WinnersPopup.transform.Find("BackToMenuButton").GetComponent<Button>());
            Host.Frame();
            Console.WriteLine("Scene: " + Host.ActiveScene);
        }

        public static void Start(OfflineGameLauncher.GameLaunchingData data)
        {
            var carrier = new DataCarrier();
            carrier.putValue(DataCarrierKeys.OFFLINE_DATA_KEY, data);
            carrier.LoadScene("Game");
            Host.Frame();
        }

        /// <summary>
        /// Runs frames until the results show, taps the dice and then the first marked piece for
        /// the seats played here, and prints each throw, each move and the finish popup. Returns the
        /// results as shown: the team ribbons and the rows ("rank name").
        /// </summary>
        public static List<string> PlayToResults(Action<string> print)
        {
            Visualiser visualiser = Visualiser.instance;
            Play(print, () => visualiser.WinnersPopup.gameObject.activeSelf, Host.Tap);

            WinnersPopupUi winners = visualiser.WinnersPopup;
            print(string.Join(" | ", Host.Texts(winners.TitleText.gameObject)));
            var results = new List<string>();
            foreach (UnityEngine.Transform child in winners.WinnersContent)
            {
                var ribbon = child.GetComponent<TeamRibbonInGameEndUi>();
                var row = child.GetComponent<WinnerRowUi>();
                results.Add(ribbon != null ? ribbon.TitleText.text : row.RankText.text + " " + row.WinnerNameText.text);
            }
            results.ForEach(print);
            return results;
        }

        /// <summary>
        /// Runs frames until done, printing as PlayToResults does; tapDice taps the dice button.
        /// </summary>
        public static void Play(Action<string> print, Func<bool> done, Func<Button, bool> tapDice)
        {
            Visualiser visualiser = Visualiser.instance;
            var places = new Dictionary<Button, string>();
            string dice = "";
            for (int frame = 0; frame < 100000; frame++)
            {
                Host.Frame();
                if (visualiser.DiceNumber.text != dice && visualiser.DiceNumber.text != "")
                    print(Turn() + " throws " + visualiser.DiceNumber.text);
                dice = visualiser.DiceNumber.text;
                foreach (Button piece in visualiser.PiecesParent.GetComponentsInChildren<Button>())
                {
                    string place = piece.GetComponent<RTLTMPro.RTLTextMeshPro>().text;
                    if (places.TryGetValue(piece, out string old) && old != place)
                        print("  " + piece.name + ": " + old + " -> " + place);
                    places[piece] = place;
                }
                if (visualiser.PlayerFinishPopup.gameObject.activeSelf)
                {
                    print("Finish popup: " + string.Join(" | ", Host.Texts(visualiser.PlayerFinishPopup.gameObject)));
                    Host.Tap(visualiser.PlayerFinishPopup.transform.Find("ContinueWatchingButton").GetComponent<Button>());
                }
                if (done())
                    return;
                if (!tapDice(visualiser.DiceButton))
                    Host.Tap(visualiser.PiecesParent.GetComponentsInChildren<Button>().FirstOrDefault(b => b.interactable));
            }
        }

        /// <summary>
        /// The name at the seat whose turn the arrow shows.
        /// </summary>
        public static string Turn()
        {
            return Visualiser.instance.UsersUiElements.FirstOrDefault(s => s.gameObject.activeSelf && s.Arrow.gameObject.activeSelf)?.NameText.text;
        }

        /// <summary>
        /// Where the pieces out of their start stand.
        /// </summary>
        public static string Board()
        {
            return string.Join(", ", Visualiser.instance.PiecesParent.GetComponentsInChildren<RTLTMPro.RTLTextMeshPro>()
                .Where(p => p.text != "start").Select(p => p.name + " " + p.text));
        }
    }
}
