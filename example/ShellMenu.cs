/*
 * Builds the main menu's shell. The canvas is sized to the screen, and the swipe's scroll view
 * gets one panel per Pages entry. A tab bar's toggles and the swipe's page event then drive each
 * other. Finally the arena, the phone popups and the home decorations are hung on the Home and
 * Leaderboard panels. Panels and tabs are reached by index into Pages, so the order of Pages
 * decides which page gets which part.
 */
using System.Linq;
using TMPro;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using ZenvoTor.UnityUI.UITweene;
using static Example.GameScene;

namespace Example
{
    /// <summary>
    /// The main menu's shell: the five pages that SimpleSwipeGesture pages between, the bottom bar
    /// of tabs with the shop's promotion badge, the arena, the phone number popups and the small
    /// decorations of the home page.
    /// </summary>
    public static class ShellMenu
    {
        /// <summary>
        /// Order matters. Index 0 (Shop) gets the promotion badge, index 2 (Home) starts selected
        /// and holds the arena, phone button and decorations, and index 3 (Leaderboard) gets the
        /// scrolling list.
        /// </summary>
        public static readonly string[] Pages = { "Shop", "Customize", "Home", "Leaderboard", "Clans" };

        public static void Build(GameObject canvas)
        {
            var rect = (RectTransform)canvas.transform;
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            // The canvas is centred on half the screen size; on a 1080x1920 screen its local
            // position is (540, 960).
            rect.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
            new GameObject("Main Camera").AddComponent<Camera>();
            // The spawn point is added only when the canvas lacks one, so there is never a second
            // MessageBoxSpawnHere.
            if (canvas.transform.Find("MessageBoxSpawnHere") == null)
                Child(canvas.transform, "MessageBoxSpawnHere");

            var swipe = Child(canvas.transform, "MainMenu").AddComponent<SimpleSwipeGesture>();
            Stretch(swipe.transform);
            var scroll = swipe.GetComponentInChildren<ScrollRect>();
            Stretch(scroll.transform);
            // The view is moved under the scroll rect and the content under the view, so the
            // hierarchy matches the viewport and content assigned below.
            swipe._view.SetParent(scroll.transform, false);
            Stretch(swipe._view);
            swipe._content.SetParent(swipe._view, false);
            // The content is anchored to the left edge at full height. It is as wide as all pages
            // plus 100 pixels each; on a 1080-wide screen that is 1180 * 5 = 5900.
            swipe._content.anchorMin = Vector2.zero;
            swipe._content.anchorMax = new Vector2(0, 1);
            swipe._content.pivot = new Vector2(0, 0.5f);
            swipe._content.sizeDelta = new Vector2((Screen.width + 100) * Pages.Length, 0);
            scroll.viewport = swipe._view;
            scroll.content = swipe._content;
            // Each panel is anchored to the left edge at full height and gets a localized title;
            // its horizontal position is not set here.
            swipe._panels = Pages.Select(page =>
            {
                var panel = Child(swipe._content, page).GetComponent<RectTransform>();
                panel.anchorMin = new Vector2(0, 0);
                panel.anchorMax = new Vector2(0, 1);
                panel.pivot = new Vector2(0, 0.5f);
                Child(panel, "Title").AddComponent<Text>().text = Localization.Get("Main_Menu_" + page);
                return panel;
            }).ToArray();

            // The toggle group on the bottom slider keeps one tab on at a time.
            var tabs = swipe._bottomSliderUI.gameObject.AddComponent<ToggleGroup>();
            swipe.homeSelectedButtonBG.transform.SetParent(tabs.transform, false);
            swipe.homeSelectedButtonBG.images = new Image[Pages.Length];
            swipe._uIPlayTween = new UIPlayTween[Pages.Length];
            var toggles = new Toggle[Pages.Length];
            for (int i = 0; i < Pages.Length; i++)
            {
                // The loop index is copied so that each listener snaps to its own page rather than
                // to the index's final value.
                int page = i;
                var tab = Child(tabs.transform, Pages[i] + "Tab");
                swipe.homeSelectedButtonBG.images[i] = tab.AddComponent<Image>();
                Child(tab.transform, "Label").AddComponent<Text>().text = Localization.Get("Main_Menu_" + Pages[i]);
                swipe._uIPlayTween[i] = tab.AddComponent<UIPlayTween>();
                var selected = swipe._uIPlayTween[i].tweenTarget.AddComponent<UITweenScale>();
                // Only Home's selection tween starts at factor 1, matching the toggle that starts
                // on at the next step.
                selected.tweenFactor = i == 2 ? 1 : 0;
                toggles[i] = tab.AddComponent<Toggle>();
                toggles[i].group = tabs;
                toggles[i].isOn = i == 2;
                // Only a tab turning on snaps; the group turning the old tab off is ignored.
                toggles[i].onValueChanged.AddListener(on =>
                {
                    if (on) swipe.SnapTo(page);
                });
            }
            // A page change from swiping turns that page's tab on, whose listener then calls
            // SnapTo for the same page.
            swipe.OnSelectionPageChangedEvent = page => toggles[page].isOn = true;

            // The badge sits on the Shop tab, starts hidden and follows both the Home and the Shop
            // toggles.
            var badge = toggles[0].gameObject.AddComponent<PromotionBallonManagerUi>();
            badge.ShopNotif.SetActive(false);
            badge.HomePageToggle = toggles[2];
            toggles[2].onValueChanged.AddListener(badge.OnHomeToggleChange);
            toggles[0].onValueChanged.AddListener(badge.OnShopToggleChange);

            BuildArena(swipe);
            BuildPhonePopups(canvas.transform, swipe._panels[2]);
            BuildDecorations(swipe._panels[2], swipe._panels[3]);
        }

        private static void BuildArena(SimpleSwipeGesture swipe)
        {
            // The arena opens from a button on the Home panel and closes through its own
            // CloseButton.
            Button(swipe._panels[2], "ArenaButton").onClick.AddListener(swipe.OpenArena);
            var arena = swipe.ArenaObject.AddComponent<ArenaControler>();
            arena._bottomSliderUI = swipe._bottomSliderUI;
            arena._mainMenu = swipe.gameObject;
            arena._barSpeed = 10f;
            Stretch(arena.aria);
            // Five items named "Item 1" to "Item 5" are made, and itemsAnimation holds their
            // Animations in the same order.
            arena.arenaItems = Enumerable.Range(1, 5).Select(i => Child(arena.transform, "Item " + i)).ToArray();
            arena.itemsAnimation = arena.arenaItems.Select(item => item.AddComponent<Animation>()).ToArray();
            var lines = arena.gameObject.AddComponent<ArenaLineCreator>();
            lines.linePrefab = Resources.Load<GameObject>("ArenaLine");
            Button(arena.transform, "CloseButton").onClick.AddListener(arena.DisableArena);
            // The arena stays hidden until OpenArena runs.
            swipe.ArenaObject.SetActive(false);
        }

        private static void BuildPhonePopups(Transform canvas, Transform home)
        {
            var phone = Child(canvas, "PhoneEntryPopup").AddComponent<PhoneEntryPopupUi>();
            var verify = phone.verifyPhonePopupUi;
            // The verify popup is moved from under the phone popup to sit directly on the canvas
            // as its own popup.
            verify.transform.SetParent(canvas, false);
            verify.name = "VerifyPhonePopup";
            Popup(phone);
            Popup(verify);
            // LoadingButton adds ShowLoading first, so a tap shows the spinner before the send or
            // verify handler runs, since UnityEvent listeners run in the order they were added.
            LoadingButton(phone.registerLoadingButton, "SendButton").onClick.AddListener(phone.Pressed_SendPhoneNumber);
            LoadingButton(verify.verifyLoadingButton, "VerifyButton").onClick.AddListener(verify.Pressed_VerifyCode);
            Button(home, "PhoneButton").onClick.AddListener(phone.ShowPopup);
        }

        private static void BuildDecorations(Transform home, Transform leaderboard)
        {
            Child(home, "Light").AddComponent<RotateElement>();
            var spinner = Child(home, "Spinner");
            spinner.AddComponent<Animation>();
            spinner.AddComponent<SpinnerAnimationControler>();
            var glow = Child(home, "Glow").AddComponent<Image>();
            // Each cull component is pointed at the graphic or canvas group on its own object.
            glow.gameObject.AddComponent<OffScreenUI_Cull_Graphic>()._localGraphicComponent = glow;
            var coins = Child(home, "Coins").AddComponent<CanvasGroup>();
            coins.gameObject.AddComponent<OffScreenUI_Cull_CanvasGroup>()._localGraphicComponent = coins;
            Child(home, "Fps").AddComponent<Text>().gameObject.AddComponent<FPSDisplayScript>();
            Child(home, "Path").AddComponent<PrintHierarchyPath>();
            var dice = Child(home, "Dice");
            dice.AddComponent<Animation>();
            Child(dice.transform, "Mesh").AddComponent<MeshRenderer>().material = new Material();
            dice.AddComponent<Dice3D>();
            // The testDice spinner drives the dice's own Animation, with zRotation set to 90.
            var spin = dice.AddComponent<testDice>();
            spin.animation = dice.GetComponent<Animation>();
            spin.zRotation = 90f;
            Child(home, "DiceSheet").AddComponent<TempDiceAnim>();
            Child(leaderboard, "List").AddComponent<ScrollRect>().gameObject.AddComponent<MainMenuScrollVerticals>();
        }

        /// <summary>
        /// Names the view's button, makes a tap show its loading spinner, hides that spinner at
        /// start and returns the button so the caller can add its handler.
        /// </summary>
        private static Button LoadingButton(LoadingButtonView view, string name)
        {
            view.button.name = name;
            view.button.onClick.AddListener(view.ShowLoading);
            view.Loading.SetActive(false);
            return view.button;
        }

        /// <summary>
        /// Makes a RectTransform fill its parent: the anchors span 0 to 1 and a zero sizeDelta adds
        /// no margin.
        /// </summary>
        private static void Stretch(Transform transform)
        {
            var rect = (RectTransform)transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }
    }
}
