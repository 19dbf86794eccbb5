using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Mirror;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Signs in, enters the Beginner modern table from MainMenu (a match against the server's
    /// robots; GAME_SERVER names a server started with a SPEED of about 20) and, while playing its turns, sends
    /// a sentence, an emoji and a gift to its own seat, waits for a robot's line, blocks a robot,
    /// asks it for friendship and reports it, then buys the free-text chat and types a line;
    /// it prints each balloon and what the server answers.
    /// </summary>
    public static class ChatFlow
    {
        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Console.WriteLine("Signed in: " + UserLoginManager.Instance.IsLogin);
            MenuFlow.EnterTable("ModernButton", 0, "Alice");
            Visualiser visualiser = Visualiser.instance;
            if (!Play(() => visualiser.NumberOfPlayers > 0, 30))
                return;
            Console.WriteLine("Seats: " + string.Join(", ", visualiser.UsersUiElements.Where(s => s.gameObject.activeSelf).Select(s => s.NameText.text)));
            UserUiElements me = visualiser.UsersUiElements[0];
            PrintCoins();

            Chat(visualiser, me, popup => Host.Tap(Cell<Button>(popup.SentenceCategoryContentTransform, b => b.GetComponent<RTLTMPro.RTLTextMeshPro>().text == Localization.Get("Chat_Hello"))));
            Play(() => Balloon<UnrestrictedChatBallon>(me) != null, 10);
            Console.WriteLine("Over my seat: " + Balloon<UnrestrictedChatBallon>(me)?.message.text);
            Chat(visualiser, me, popup => Host.Tap(Cell<Button>(popup.EmojisContentTransform, b => !b.GetComponent<EmojiRecordUi>().LockIcon.activeSelf)));
            Play(() => Balloon<InGameEmojiBallon>(me) != null, 10);
            Console.WriteLine("Over my seat: an emoji, its picture loaded: " + (Balloon<InGameEmojiBallon>(me)?.EmojiIcon.texture != null));
            Chat(visualiser, me, popup =>
            {
                Cell<Toggle>(popup.GiftsContentTransform, t => true).isOn = true;
                Host.Tap(popup.SendGiftButton);
            });
            Play(() => Balloon<InGameGiftBallon>(me) != null, 10);
            Console.WriteLine("Over my seat: a gift, its picture loaded: " + (Balloon<InGameGiftBallon>(me)?.GiftIcon.texture != null));
            PrintCoins();

            UserUiElements robot = visualiser.UsersUiElements.Skip(1).First(s => s.gameObject.activeSelf);
            if (Play(() => visualiser.UsersUiElements.Skip(1).Any(s => Balloon<UnrestrictedChatBallon>(s) != null), 30))
                Console.WriteLine("A robot says: " + visualiser.UsersUiElements.Skip(1).Select(Balloon<UnrestrictedChatBallon>).First(b => b != null).message.text);

            InGameChatExtraPopupUi extra = visualiser.ChatPopup.inGameChatExtraPopup;
            OpenExtra(visualiser, robot);
            Host.Tap(extra.transform.Find("BlockButton").GetComponent<Button>());
            OpenExtra(visualiser, robot);
            Console.WriteLine("Blocked " + robot.NameText.text + ": " + extra.BlockIconGameobject.activeSelf);
            Host.Tap(extra.transform.Find("FriendRequestButton").GetComponent<Button>());
            Answer(true);
            Host.Tap(extra.transform.Find("ReportButton").GetComponent<Button>());
            Answer(true);
            Host.Frame();
            Console.WriteLine("Shows: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<MessageBox>().Select(b => b.Message.text)));

            BuyAndSay(visualiser, "gl hf");
            Play(() => Balloon<UnrestrictedChatBallon>(me)?.message.text == "gl hf", 10);
            Console.WriteLine("Over my seat: " + Balloon<UnrestrictedChatBallon>(me)?.message.text);
            PrintCoins();
            NetworkClient.Disconnect();
        }

        /// <summary>
        /// Starts the Game scene's online path for a Beginner 4-seat Ludo match; the Visualiser
        /// shows it.
        /// </summary>
        public static Visualiser JoinMatch()
        {
            OnlineFlow.Start(new OnlineGameLauncher.GameLaunchingData { boardType = Board.BoardType.Players4Ludo, groupMode = GameLauncher.GroupMode.NoGroup, tableType = ServerConnectData.TableType.Beginner, selectedColor = Board.Colors4Players[0] });
            return Visualiser.instance;
        }

        /// <summary>
        /// Runs frames, tapping the dice and then a marked piece for the user, until the condition
        /// holds or the real seconds are over.
        /// </summary>
        public static bool Play(Func<bool> until, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!until())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    return false;
                Host.Frame();
                Visualiser visualiser = Visualiser.instance;
                if (!Host.Tap(visualiser.DiceButton))
                    Host.Tap(visualiser.PiecesParent.GetComponentsInChildren<Button>().FirstOrDefault(b => b.interactable));
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// Taps the seat's chat bubble, waits for the popup's cells and picks one.
        /// </summary>
        public static void Chat(Visualiser visualiser, UserUiElements seat, Action<InGameChatPopupUi> pick)
        {
            InGameChatPopupUi popup = visualiser.ChatPopup;
            Host.Tap(seat.ChatButton);
            Play(() => popup.sentenceCanvasGroup.alpha == 1f && Cell<Toggle>(popup.GiftsContentTransform, t => true) != null, 10);
            pick(popup);
        }

        public static void OpenExtra(Visualiser visualiser, UserUiElements seat)
        {
            Chat(visualiser, seat, popup => Host.Tap(popup.ExtraButton.GetComponent<Button>()));
            Play(() => false, 0.3);
        }

        /// <summary>
        /// Taps the chat input, buys the free-text chat on the popup that opens and sends the line.
        /// </summary>
        public static void BuyAndSay(Visualiser visualiser, string line)
        {
            UnrestrictedChatPopupUi paywall = visualiser.UnrestrictedChatPopup;
            Host.Tap(visualiser.ChatInputButton);
            Play(() => paywall.gameObject.activeSelf || visualiser.ChatInput.isFocused, 10);
            Play(() => false, 0.3);
            Console.WriteLine("Free-text chat offer: " + (paywall.FreeText.activeSelf ? "free, " : "") + paywall.SinglePayButtonText.text + " coins");
            Host.Tap(paywall.LoadingButtonView.button);
            Play(() => visualiser.ChatInput.isFocused, 10);
            visualiser.ChatInput.text = line;
            visualiser.ChatInput.onSubmit.Invoke(line);
        }

        public static T Balloon<T>(UserUiElements seat) where T : Component
        {
            return seat.GetComponentsInChildren<T>().LastOrDefault();
        }

        private static T Cell<T>(Transform content, Func<T, bool> match) where T : Component
        {
            return content.GetComponentsInChildren<T>().FirstOrDefault(match);
        }

        private static void Answer(bool yes)
        {
            Host.Frame();
            Play(() => UnityEngine.Object.FindObjectsOfType<MessageBox>().Any(b => b.YesButton.gameObject.activeSelf), 5);
            MessageBox box = UnityEngine.Object.FindObjectsOfType<MessageBox>().First(b => b.YesButton.gameObject.activeSelf);
            Host.Tap(yes ? box.YesButton : box.NoButton);
        }

        private static void PrintCoins()
        {
            bool done = false;
            UserController.Instance.LoadData().Done((success, user) =>
            {
                Console.WriteLine("Coins on the server: " + user.coin);
                done = true;
            });
            Play(() => done, 10);
        }
    }
}
