/*
 * Builds the Game scene's objects in code under one canvas: named spawn points, a launcher, the
 * Visualiser with six seats, and its popups with their button handlers wired. The DataCarrier's
 * online data decides whether an online or an offline launcher is made, and the chosen launcher
 * also backs the back-to-main-menu button. Child, Button, Popup, Images and Sprites are the shared
 * helpers. Popup leaves each popup inactive, so every popup set up through it starts hidden.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZenvoTor.UnityUI.UITweene;

namespace Example
{
    /// <summary>
    /// The "Game" scene: the canvas with the board's spawn point, the offline and tutorial
    /// launchers (each starts only on its own key), the Visualiser with a place for each of the six
    /// seats, its menu, the end popups and the tutorial's overlay.
    /// </summary>
    public static class GameScene
    {
        public static void Build()
        {
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            Child(canvas.transform, "BoardSpawnHere");
            // online is null unless the carrier holds a value under online_data_key.
            var online = DataCarrier.CurrentDataCarrier?.getValue("online_data_key") != null ? OnlineGameScene.Build(canvas.transform) : null;
            // The offline launcher is created only when there is no online one. The cast lets ??
            // join the two types.
            GameLauncher launcher = online ?? (GameLauncher)Child(canvas.transform, "OfflineGameLauncher").AddComponent<OfflineGameLauncher>();
            Child(canvas.transform, "TutorialGameLauncher").AddComponent<TutorialGameLauncher>();

            var visualiser = Child(canvas.transform, "Visualiser").AddComponent<Visualiser>();
            // This is set after the Visualiser exists, so the online network manager can report
            // game events to it.
            if (online != null) online.NetworkManager.GameEventHandler = visualiser;
            // Seats 0 to 5 each get images for their timer and lights and six sprites per sprite
            // set.
            visualiser.UsersUiElements = Enumerable.Range(0, 6).Select(seat =>
            {
                var ui = Child(visualiser.transform, "Seat " + seat).AddComponent<UserUiElements>();
                ui.Timer.gameObject.AddComponent<Image>();
                ui.Timer.InGameTimerSprites = Sprites("Timer");
                ui.Timer.InGameCircleTimerSprites = Sprites("CircleTimer");
                ui.Lights.gameObject.AddComponent<Image>();
                ui.Lights.InGameLightSprites = Sprites("Light");
                return ui;
            }).ToArray();
            visualiser.Dice.Speed = 720;
            visualiser.Dice.ForceRotateTime = 0.5f;
            visualiser.Dice.Duration = 0.3f;

            var finish = visualiser.PlayerFinishPopup;
            Popup(finish);
            finish.DicesImages = Images(finish.transform);
            Button(finish.transform, "ContinueWatchingButton").onClick.AddListener(finish.Pressed_ContinueWatching);
            Button(finish.transform, "BackToMenuButton").onClick.AddListener(finish.Pressend_BackToMenu);

            var winners = visualiser.WinnersPopup;
            Popup(winners);
            Popup(winners.friendRequestPopup);
            Button(winners.friendRequestPopup.transform, "SendRequestButton").onClick.AddListener(winners.friendRequestPopup.Pressed_SendRequest);
            winners.DicesImages = Images(winners.transform);
            winners.WinnerRowPrefab = Resources.Load<WinnerRowUi>("WinnerRow").gameObject;
            // The colour icons are set on the loaded prefab's own component, not on a scene
            // object.
            winners.WinnerRowPrefab.GetComponent<WinnerRowUi>().ColorIcons = Sprites("Color");
            winners.TeamRibbonPrefab = Resources.Load<TeamRibbonInGameEndUi>("TeamRibbon").gameObject;
            Button(winners.transform, "BackToMenuButton").onClick.AddListener(winners.Pressed_BackToMenuButton);

            // Bound to whichever launcher was chosen above, online or offline.
            Button(canvas.transform, "BackToMainMenuButton").onClick.AddListener(launcher.Pressed_BackToMainMenuButton);
            RateUsPopup.Build(canvas.transform);

            Child(canvas.transform, "HelpSystemSpawnHere");
            Child(canvas.transform, "MessageBoxSpawnHere");
            var menu = visualiser.ExtraPopup;
            Popup(menu);
            Button(menu.transform, "QuitButton").onClick.AddListener(menu.Pressed_QuitButton);
            Button(menu.transform, "SoundButton").onClick.AddListener(menu.Pressed_SoundButton);
            Button(menu.transform, "HelpButton").onClick.AddListener(menu.Pressed_HelpButton);
            var concede = menu.concedeGamePopup;
            // Moved under the canvas before it is hidden, so it no longer sits inside the menu and
            // can show while the menu is inactive.
            concede.transform.SetParent(canvas.transform, false);
            Popup(concede);
            Button(concede.transform, "YesButton").onClick.AddListener(concede.Pressed_YesButton);
            Button(concede.transform, "NoButton").onClick.AddListener(concede.Pressed_NoButton);
            TutorialFlow.BuildOverlay(canvas.transform);
            ChatUi.Build(canvas.transform, visualiser);
        }

        internal static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            // worldPositionStays is false, so the new object keeps its local position, rotation
            // and scale under the parent.
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static Button Button(Transform parent, string name)
        {
            return Child(parent, name).AddComponent<Button>();
        }

        /// <summary>
        /// A popup starts hidden and opens by scaling up.
        /// </summary>
        internal static void Popup(PopupUI popup)
        {
            var open = popup.gameObject.AddComponent<UITweenScale>();
            // Only the open direction has a tween. The other three lists are empty arrays rather
            // than null.
            popup.openForward = new UITweener[] { open };
            popup.openReverse = new UITweener[0];
            popup.closeForward = new UITweener[0];
            popup.closeReverse = new UITweener[0];
            // Deactivated last, after the tweens are set, so the popup starts hidden.
            popup.gameObject.SetActive(false);
        }

        private static GameObject[] Images(Transform parent)
        {
            // Three hidden slots, named Dice 1 to Dice 3.
            return Enumerable.Range(1, 3).Select(i =>
            {
                var image = Child(parent, "Dice " + i);
                image.SetActive(false);
                return image;
            }).ToArray();
        }

        internal static Sprite[] Sprites(string name)
        {
            // Six sprites named after the set, for example "Timer 0" to "Timer 5" for the timer
            // set.
            return Enumerable.Range(0, 6).Select(i => new Sprite { name = name + " " + i }).ToArray();
        }
    }
}
