/*
 * Drives the customization page against the test game server: each test signs in, sets up the
 * server's account and bank entries, opens the page, and acts on item records through
 * CustomizeFlow. It then checks both the page and the server-side account. An item counts as owned
 * when its price root is hidden, which is what Owned reads. OpenPage waits for records to appear,
 * so any account change a test wants the page to show has to be made before the page is opened.
 * The cases cover picking, VIP symbols, coin purchases, video unlocks with a daily cap, and the
 * texture cache.
 */
using System;
using System.Linq;
using Example;
using GameServer;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenvoTor.Advertisment;

namespace Tests
{
    public class CustomizationTests : ServerTest
    {
        private static DicesPageUI OpenPage()
        {
            // Records arrive asynchronously, so the page is returned only once at least one record
            // exists. A page that never fills fails the 30 second assert instead of hanging.
            DicesPageUI page = CustomizeFlow.Open();
            Assert.True(Host.RunUntil(() => CustomizeFlow.Records(page).Length > 0, 30f));
            return page;
        }

        private static bool Owned(DicesPageUI page, string storeId) => !CustomizeFlow.Find(page, storeId).PriceRoot.activeSelf;

        private static void Bank(ServerUser account, string storeId, int state, int watched)
        {
            account.Bank[storeId] = new ShopEndpoints.BankItem { item_store_id = storeId, state = state, watch_video = watched };
        }

        [Fact]
        public void PageShowsTheShopItemsWithTheBoughtAndFreeOnesOwned()
        {
            ServerUser account = SignIn();
            Bank(account, "dice_2", 1, 0);
            Bank(account, "ring_2", 0, 1);

            DicesPageUI page = OpenPage();

            // The expected order is the shop's order of all eight items.
            Assert.Equal(new[] { "dice_1", "dice_2", "dice_3", "ring_1", "ring_2", "ring_3", "symbol_1", "symbol_2" }, CustomizeFlow.Records(page).Select(r => r.StoreId));
            // dice_1, dice_3, ring_1 and symbol_1 count as owned with no bank entry, and dice_2
            // counts as owned through its state 1 entry. ring_2's single watched video leaves it
            // unowned.
            Assert.Equal(new[] { "dice_1", "dice_2", "dice_3", "ring_1", "symbol_1" }, CustomizeFlow.Records(page).Where(r => !r.PriceRoot.activeSelf).Select(r => r.StoreId));
            // ring_2 takes three videos (see the video test), so one watched leaves 3 - 1 = 2
            // shown as its price.
            Assert.Equal("2", CustomizeFlow.Find(page, "ring_2").PriceText.text);
            Assert.True(CustomizeFlow.Find(page, "dice_1").myToggle.isOn);
        }

        [Fact]
        public void PickingAnOwnedDiceIsKeptOnTheServer()
        {
            ServerUser account = SignIn();
            DicesPageUI page = OpenPage();

            CustomizeFlow.Pick(page, "dice_3");

            Assert.Equal("dice_3", account.dice);
            // The confirm button stays hidden, because an owned item needs no purchase.
            Assert.False(page.ConfirmButton.gameObject.activeSelf);
        }

        [Fact]
        public void PickingAVipSymbolOpensTheVipPopupAndGoesBackToTheOwnedOne()
        {
            ServerUser account = SignIn();
            DicesPageUI page = OpenPage();

            // Without VIP, symbol_2 is not owned. Picking it opens the VIP popup, and the
            // selection falls back to symbol_1, which the server still holds.
            CustomizeFlow.Pick(page, "symbol_2");

            Assert.NotNull(UnityEngine.Object.FindObjectOfType<VipPurchasePopupUi>());
            Assert.True(CustomizeFlow.Find(page, "symbol_1").myToggle.isOn);
            Assert.Equal("symbol_1", account.symbol);
        }

        [Fact]
        public void VipPlayerOwnsTheVipSymbolAndKeepsItsPick()
        {
            ServerUser account = SignIn();
            // The vip value is set one hour (3600 seconds) past the server clock.
            account.vip = server.Clock() + 3600;
            bool loaded = false;
            // The account was already loaded at sign-in, so it is loaded again to pick up the VIP
            // value before the page opens.
            UserController.Instance.LoadData().Done((success, user) => loaded = success);
            Assert.True(Host.RunUntil(() => loaded, 10f));
            DicesPageUI page = OpenPage();

            Assert.True(Owned(page, "symbol_2"));
            CustomizeFlow.Pick(page, "symbol_2");

            Assert.Null(UnityEngine.Object.FindObjectOfType<VipPurchasePopupUi>());
            Assert.Equal("symbol_2", account.symbol);
        }

        [Fact]
        public void BuyingARingTakesItsCoinsAndTheRingIsOwnedAndWorn()
        {
            ServerUser account = SignIn();
            DicesPageUI page = OpenPage();
            CustomizeFlow.Pick(page, "ring_3");
            // ring_3 costs 80 coins. The account ends with 20, so a signed-in account starts here
            // with 100: 100 - 80 = 20.
            Assert.Equal("80", page.ConfirmButtonText.text);

            Assert.True(Host.Tap(page.ConfirmButton));
            // The purchase is a server round trip, so the test waits until the server wears the
            // ring.
            Assert.True(Host.RunUntil(() => account.ring == "ring_3", 10f));

            Assert.Equal(20, account.coin);
            Assert.Equal(1, account.Bank["ring_3"].state);
            // Two frames give the page time to redraw its records from the answer before ownership
            // is read.
            Host.Frames(2);
            Assert.True(Owned(page, "ring_3"));
            Assert.False(page.ConfirmButton.gameObject.activeSelf);
        }

        [Fact]
        public void TooFewCoinsIsRefusedAndNothingChanges()
        {
            ServerUser account = SignIn();
            // 50 coins is below ring_3's price of 80.
            account.coin = 50;
            DicesPageUI page = OpenPage();
            CustomizeFlow.Pick(page, "ring_3");

            Assert.True(Host.Tap(page.ConfirmButton));
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 10f));

            Assert.Equal("not enough coins", UnityEngine.Object.FindObjectOfType<MessageBox>().Message.text);
            Assert.Equal(50, account.coin);
            // After the refusal, no bank entry exists, the worn ring is unchanged, and the confirm
            // button can be pressed again.
            Assert.Empty(account.Bank);
            Assert.Equal("ring_1", account.ring);
            Assert.True(page.ConfirmButton.interactable);
        }

        [Fact]
        public void EachWatchedVideoCountsOnceAndTheRingIsOwnedAtItsTotal()
        {
            ServerUser account = SignIn();
            // The ad controller has to be initialized before the watch button is tapped below.
            Assert.True(Host.RunUntil(() => VideoAdController.Initialized, 20f));
            DicesPageUI page = OpenPage();
            CustomizeFlow.Pick(page, "ring_2");
            CustomItemExtraMenuPopupUi popup = page.CustomItemExtraMenuPopupUi;

            // Each pass checks the shown progress, taps watch, and waits for the text to change.
            // The count therefore advances 0, 1, 2, and the third video completes the ring.
            foreach (string shown in new[] { "0 / 3", "1 / 3", "2 / 3" })
            {
                Assert.Equal(shown, popup.ProgressText.text);
                Assert.True(Host.Tap(popup.WatchButton));
                Assert.True(Host.RunUntil(() => popup.ProgressText.text != shown, 60f));
            }

            Assert.True(Host.RunUntil(() => account.ring == "ring_2", 10f));
            // The bank ends bought (state 1) with all 3 videos counted.
            Assert.Equal(new[] { 1, 3 }, new[] { account.Bank["ring_2"].state, account.Bank["ring_2"].watch_video });
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(3, page.CustomizationManager.customVideoCount.CurrentVideoSeen);
        }

        [Fact]
        public void TenVideosTodayStopTheWatchButtonUntilTheNextDay()
        {
            SignIn();
            var manager = Host.Objects.First(g => g.name == "DicesPage").GetComponent<CustomizationManager>();
            // The local counter file is written directly: ten videos dated now disables the watch
            // button and shows the no-more-videos text.
            manager.WriteToFile(new CustomizationManager.CustomVideoCount { VideoSeenDate = ServerTimeAgent.Instance.ServerTime, CurrentVideoSeen = 10 }, nameof(CustomizationManager));

            DicesPageUI page = OpenPage();
            CustomizeFlow.Pick(page, "ring_2");
            Assert.False(page.CustomItemExtraMenuPopupUi.WatchButton.interactable);
            Assert.True(page.CustomItemExtraMenuPopupUi.NoMoreVideosText.gameObject.activeSelf);

            page.HidePage();
            // The same count dated a day earlier makes the next page open reset the local count to
            // 0.
            manager.WriteToFile(new CustomizationManager.CustomVideoCount { VideoSeenDate = ServerTimeAgent.Instance.ServerTime.AddDays(-1), CurrentVideoSeen = 10 }, nameof(CustomizationManager));
            OpenPage();
            Assert.Equal(0, manager.customVideoCount.CurrentVideoSeen);
        }

        [Fact]
        public void ItemImagesAreDownloadedOncePerUrlAndKept()
        {
            SignIn();
            Texture2D first = null;
            Texture2D second = null;
            // Both requests are made before any download finishes, and both must receive the same
            // texture object.
            CustomizationTexturesCache.GetCustomItemTexture("ring_1", texture => first = texture);
            CustomizationTexturesCache.GetCustomItemTexture("ring_1", texture => second = texture);
            Assert.True(Host.RunUntil(() => first != null && second != null, 20f));

            Texture2D cached = null;
            // This request comes after the download, so it is answered with that same cached
            // texture.
            CustomizationTexturesCache.GetCustomItemTexture("ring_1", texture => cached = texture);
            var teamRing = new GameObject("TeamRing").AddComponent<RawImage>();
            CustomizationTexturesCache.GetTeamRingTexture(0, teamRing);

            Assert.Same(first, second);
            Assert.Same(first, cached);
            Assert.NotNull(teamRing.texture);
            Assert.Empty(Host.Errors);
        }
    }
}
