/*
 * Checks the main menu shell against a GameServerHost running in this process. Each test starts
 * from the splash and waits for the menu, with frames fixed at 1/30 of a second. The tests cover
 * swipe and tab sync, glow culling, the promotion badge, phone verification, the back key's popup
 * order and the language setting. The last test calls ArabicFixer directly and needs neither scene
 * nor server. Dispose puts the language back to English, because the language test leaves it set
 * to Farsi.
 */
using System;
using System.IO;
using System.Linq;
using ArabicSupport;
using Example;
using GameServer;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShellTests : IDisposable
    {
        private readonly GameServerHost server = new GameServerHost();

        public ShellTests()
        {
            GameRecorder.ResetEngine();
            // A fixed 1/30 second step makes game time predictable: the FPS label reads "30.00
            // FPS" and splash timing is measured in frames.
            Host.FrameStep = 1f / 30f;
            Scenes.Register();
            Host.GoogleAccount = "alice@example.com";
            server.Start(0);
            Host.PointHostsAt("127.0.0.1:" + server.Port);
        }

        public void Dispose()
        {
            Localization.language = Language.LanguageTypes.English.ToString();
            server.Stop();
        }

        private void StartUp()
        {
            Host.LoadScene("Splash");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
        }

        /// <summary>
        /// The toggle under the bottom slider whose name is the page's name followed by "Tab".
        /// </summary>
        private static Toggle Tab(int page) => GameObject.Find("/Canvas/MainMenu/_bottomSliderUI/" + ShellMenu.Pages[page] + "Tab").GetComponent<Toggle>();

        /// <summary>An object of the menu's canvas, active or not.</summary>
        private static Transform Menu(string path) => GameObject.Find("/Canvas/MainMenu").transform.parent.Find(path);

        [Fact]
        public void MenuFollowsAFlickAndATabAndEndsTheSplashThreeSecondsIn()
        {
            StartUp();
            float loaded = Time.time;
            Host.Frames(3);

            // A 500 pixel right-to-left drag in 0.1 s is a flick. From the menu's starting page it
            // lands on page 3, and the tab must follow.
            Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
            Assert.Equal(3, SimpleSwipeGesture._currentIndex);
            Assert.True(Host.RunUntil(() => Tab(3).isOn, 3f));
            // The top menu is hidden while page 3 is shown.
            Assert.False(Menu("MainMenu/TopMenuRefrence").gameObject.activeSelf);

            Tab(0).isOn = true;
            Assert.Equal(0, SimpleSwipeGesture._currentIndex);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<SplashScript>());
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<SplashScript>() == null, 5f));
            // The splash object must disappear between 3 and 4 seconds of game time after the menu
            // loaded.
            Assert.InRange(Time.time - loaded, 3f, 4f);
            Assert.Equal("30.00 FPS", Menu("MainMenu/_scrollRect/_view/_content/Home/Fps").GetComponent<Text>().text);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TwoFlicksInARowEachTakeTheTabAlong()
        {
            StartUp();
            Host.Frames(3);
            Tab(0).isOn = true;
            // Waits until the scroll view is at its left end, so both flicks start from page 0 and
            // move one page each.
            Assert.True(Host.RunUntil(() => Menu("MainMenu/_scrollRect").GetComponent<ScrollRect>().horizontalNormalizedPosition < 0.01f, 3f));
            for (int page = 1; page <= 2; page++)
            {
                Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
                Assert.Equal(page, SimpleSwipeGesture._currentIndex);
                Assert.True(Host.RunUntil(() => Tab(page).isOn, 3f));
            }
        }

        [Fact]
        public void AGlowIsCulledWhileItsPageIsSwipedAwayAndShownBack()
        {
            StartUp();
            Host.Frames(3);
            var glow = Menu("MainMenu/_scrollRect/_view/_content/Home/Glow").GetComponent<Image>();
            Assert.True(glow.enabled);

            Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
            // Swiping away leaves the glow's image disabled, and showing page 2 enables it again.
            Assert.True(Host.RunUntil(() => !glow.enabled && Tab(3).isOn, 3f));
            Tab(2).isOn = true;
            Assert.True(Host.RunUntil(() => glow.enabled, 3f));
        }

        [Fact]
        public void BadgeShowsANewPromotionUntilTheShopIsOpened()
        {
            StartUp();
            ServerUser account = server.State.Users.Values.Single();
            account.promotion_pack = "pack_7";
            // The promotion ends five hours from now.
            account.promotiondate = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5 * 3600;
            UserController.Instance.LoadData();
            var badge = Tab(0).GetComponent<PromotionBallonManagerUi>();

            Assert.True(Host.RunUntil(() => badge.ShopNotif.activeSelf, 5f));
            // The queued local notification is due between 3.9 and 4 hours from now, about an hour
            // before the promotion ends.
            Assert.InRange(LocalNotificationManager.QueuedPromotions.Last().TotalHours, 3.9, 4.0);
            Tab(3).isOn = true;
            Assert.False(badge.ShopNotif.activeSelf);
            Tab(2).isOn = true;
            Assert.True(badge.ShopNotif.activeSelf);

            Tab(0).isOn = true;
            Host.Frames(2);
            // Opening the shop tab clears the badge within two frames and stores the seen pack in
            // the UserPromotion file.
            Assert.False(badge.ShopNotif.activeSelf);
            Assert.Contains("pack_7", File.ReadAllText(Path.Combine(Host.PersistentDataPath, "UserPromotion")));
        }

        [Fact]
        public void PhoneNumberGetsACodeAndTheCodeConfirmsIt()
        {
            StartUp();
            Host.Tap(Menu("MainMenu/_scrollRect/_view/_content/Home/PhoneButton").GetComponent<Button>());
            var phone = Menu("PhoneEntryPopup").GetComponent<PhoneEntryPopupUi>();
            phone.phoneInputField.text = "09121234567";
            Host.Tap(phone.registerLoadingButton.button);
            var verify = phone.verifyPhonePopupUi;
            Assert.True(Host.RunUntil(() => verify.gameObject.activeSelf, 10f));
            Assert.False(phone.gameObject.activeSelf);

            // Uses the code the server sent to that number, read from the server's record of sent
            // texts.
            verify.codeInputField.text = server.Phones.Texts.Single(t => t.phone == "09121234567").code;
            Host.Tap(verify.verifyLoadingButton.button);

            Assert.True(Host.RunUntil(() => !verify.gameObject.activeSelf, 10f));
            Assert.Equal("09121234567", server.State.Users.Values.Single().phone_number);
        }

        [Fact]
        public void AWrongCodeIsToldAndTheNumberStaysUnconfirmed()
        {
            StartUp();
            var phone = Menu("PhoneEntryPopup").GetComponent<PhoneEntryPopupUi>();
            phone.ShowPopup();
            phone.phoneInputField.text = "09121234567";
            Host.Tap(phone.registerLoadingButton.button);
            var verify = phone.verifyPhonePopupUi;
            Assert.True(Host.RunUntil(() => verify.gameObject.activeSelf, 10f));

            verify.codeInputField.text = "1";
            Host.Tap(verify.verifyLoadingButton.button);

            Assert.True(Host.RunUntil(() => Host.Texts().Contains(Localization.Get("Wrong_Verification_Code")), 10f));
            Assert.True(verify.gameObject.activeSelf);
            Assert.True(verify.verifyLoadingButton.button.interactable);
            // After the wrong code, the popup stays open, its button works again, and the server
            // keeps the phone number empty.
            Assert.Equal("", server.State.Users.Values.Single().phone_number);
        }

        /// <summary>A popup whose object is gone is passed over to the top live one.</summary>
        [Fact]
        public void TheBackKeyClosesOnlyTheTopPopup()
        {
            StartUp();
            var phone = Menu("PhoneEntryPopup").GetComponent<PhoneEntryPopupUi>();
            // The edit-profile popup is reached through the ABTestManager field, not by a scene
            // path.
            EditProfilePopupUi name = UnityEngine.Object.FindObjectOfType<ABTestManager>()._editProfile;
            phone.ShowPopup();
            name.ShowPopup(false, null);
            Host.Frame();

            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.False(name.gameObject.activeSelf);
            Assert.True(phone.gameObject.activeSelf);
            // Escape closes only the popup opened last, leaving exactly one open.
            Assert.Equal(1, PopupUI.OpenPopupCount);

            name.ShowPopup(false, null);
            // Destroying the top popup's object makes the next Escape pass over it and close the
            // phone popup.
            UnityEngine.Object.Destroy(name.gameObject);
            Host.Frame();
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.False(phone.gameObject.activeSelf);
        }

        [Fact]
        public void LanguageChosenWhileSignedInIsSavedAndTheUsersLanguageIsLoaded()
        {
            StartUp();
            ServerUser account = server.State.Users.Values.Single();
            int changes = 0;
            Localization.OnLocalizeNotification counter = () => changes++;
            Localization.onLocalize += counter;

            Localization.language = Language.LanguageTypes.Farsi.ToString();
            // Setting the language raises onLocalize exactly once.
            Assert.Equal(1, changes);
            Assert.Equal("خانه", Localization.Get("Main_Menu_Home"));
            // The choice reaches the server's account within ten seconds.
            Assert.True(Host.RunUntil(() => account.language == "Farsi", 10f));

            account.language = "English";
            UserController.Instance.LoadData();
            // Changing the account's language on the server and reloading the user applies it,
            // which raises a second onLocalize.
            Assert.True(Host.RunUntil(() => changes == 2, 10f));
            Localization.onLocalize -= counter;
            Assert.Equal("Home", Localization.Get("Main_Menu_Home"));
        }

        [Fact]
        public void LamAlefIsOneLigatureAndLatinAndDigitsKeepTheirOrder()
        {
            Assert.Equal("\uFEE1\uFEFC\uFEB3", ArabicFixer.Fix("سلام", false, false));
            Assert.Equal("abc 12 \uFE8F", ArabicFixer.Fix("ب abc 12", false, false));
            Assert.Equal("\u0661\u0662 \uFE8F", ArabicFixer.Fix("ب 12", false, true));
        }
    }
}
