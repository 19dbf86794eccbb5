using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the default flow does, then presses the modern button in MainMenu: answers the
    /// tutorial question with No, gives a name when asked, prints the table popup's rows, enters the
    /// Beginner table and prints where that led.
    /// </summary>
    public static class MenuFlow
    {
        public static void Run(string[] args)
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Host.Frames(2);
            Console.WriteLine("Signed in: " + UserLoginManager.Instance.IsLogin);
            EnterTable("ModernButton", 0, args.Length > 1 ? args[1] : "Alice");
            Host.Frames(2);
            Console.WriteLine("Scene: " + Host.ActiveScene);
            var data = DataCarrier.CurrentDataCarrier?.getValue("online_data_key") as OnlineGameLauncher.GameLaunchingData;
            if (data != null)
                Console.WriteLine("Launch data: " + data.boardType + ", " + data.groupMode + ", " + data.tableType + ", colour " + data.selectedColor);
            foreach (string text in Host.Texts()) Console.WriteLine("Shows: " + text);
            UserController.Instance.LoadData().Done((success, user) => Console.WriteLine("User on the server: " + user.name + ", " + user.coin + " coins, " + user.xp + " xp"));
            Host.Frames(5);
        }

        /// <summary>
        /// Presses a mode button in MainMenu, answers the tutorial question with No, gives the name
        /// when asked, prints the table popup's rows and enters the given row; waits for the Game
        /// scene.
        /// </summary>
        internal static void EnterTable(string modeButton, int rowIndex, string name)
        {
            var manager = UnityEngine.Object.FindObjectOfType<ABTestManager>();
            GameObject buttons = manager.VariantGameModeButtons.activeSelf ? manager.VariantGameModeButtons : manager.DefaultGameModeButtons;
            Console.WriteLine("Mode buttons: " + buttons.name);
            Host.Tap(buttons.transform.Find(modeButton).GetComponent<Button>());
            Host.Frames(2);

            MessageBox question = UnityEngine.Object.FindObjectOfType<MessageBox>();
            if (question != null && question.NoButton.gameObject.activeSelf)
            {
                Console.WriteLine("Asked: " + question.Message.text);
                Host.Tap(question.NoButton);
                Host.Frames(2);
            }

            EditProfilePopupUi editProfile = manager._editProfile;
            if (editProfile.gameObject.activeSelf)
            {
                Console.WriteLine("Asked for a name; gives " + name);
                editProfile.NameInput.text = name;
                editProfile.Pressed_ConfirmButton();
                Host.RunUntil(() => Host.ActiveScene == "Game" || !editProfile.gameObject.activeSelf, 30f);
            }

            ABTestOnlineMenuPopup tables = manager.aBTestOnlineMenuPopup;
            Host.RunUntil(() => Host.ActiveScene == "Game" || tables.ListViewContentTransform.childCount > 0, 10f);
            if (Host.ActiveScene != "Game" && tables.ListViewContentTransform.childCount > 0)
            {
                foreach (ABTestTableRecord row in tables.ListViewContentTransform.GetComponentsInChildren<ABTestTableRecord>())
                    Console.WriteLine("Table: " + row.title.text + (row.LockFeatureParent.activeSelf
                        ? " (locked: " + row.LockFeatureText.text + ")"
                        : ", fee " + row.entryFeeValue.text + ", first prize " + row.topPrizeValue.text + " coins and " + row.trophyValue.text + " trophies"));
                Host.Tap(tables.ListViewContentTransform.GetComponentsInChildren<ABTestTableRecord>()[rowIndex].EnterGameButton);
            }

            Host.RunUntil(() => Host.ActiveScene == "Game", 30f);
        }
    }
}
