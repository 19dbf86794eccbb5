/*
 * Drives the main menu's online entry against the test server. Each test signs in, changes the
 * account on the server and reloads it where needed, presses the modern mode button, and declines
 * the tutorial question. The outcomes checked are a name prompt followed by a beginner game, the
 * need-coin box, a three-table list, and, when remote config says Dual, the variant buttons.
 * LaunchData reads what the menu handed to the Game scene.
 */
using System;
using System.Linq;
using Example;
using GameServer;
using StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuOnlineTests : ServerTest
    {
        /// <summary>The server's account changes; the client loads it again.</summary>
        private void Reload()
        {
            bool loaded = false;
            UserController.Instance.LoadData().Done((success, user) => loaded = success);
            Assert.True(Host.RunUntil(() => loaded, 30f));
        }

        /// <summary>Presses the modern button and answers the one-time tutorial question with No.</summary>
        private static ABTestManager PressModernAndDeclineTutorial()
        {
            var manager = UnityEngine.Object.FindObjectOfType<ABTestManager>();
            Assert.True(Host.Tap(manager.DefaultGameModeButtons.transform.Find("ModernButton").GetComponent<Button>()));
            MessageBox question = UnityEngine.Object.FindObjectOfType<MessageBox>();
            Assert.Equal(Localization.Get("See_Modern_Tutorial_Message"), question.Message.text);
            Assert.True(Host.Tap(question.NoButton));
            return manager;
        }

        private static OnlineGameLauncher.GameLaunchingData LaunchData()
        {
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Game", 30f));
            // Once Game is active, the launch data is taken from the data carrier under
            // online_data_key.
            return (OnlineGameLauncher.GameLaunchingData)DataCarrier.CurrentDataCarrier.getValue("online_data_key");
        }

        [Fact]
        public void NewPlayerGivesANameThenEntersTheBeginnerModernTable()
        {
            ServerUser account = SignIn();
            ABTestManager manager = PressModernAndDeclineTutorial();

            // A player with no name gets the edit-profile panel with no close button, so a name
            // must be given before play.
            Assert.True(manager._editProfile.gameObject.activeSelf);
            Assert.False(manager._editProfile.CloseButton.gameObject.activeSelf);
            manager._editProfile.NameInput.text = "Bob";
            Assert.True(Host.Tap(manager._editProfile.transform.Find("ConfirmButton").GetComponent<Button>()));
            OnlineGameLauncher.GameLaunchingData data = LaunchData();

            Assert.Equal("Bob", account.name);
            Assert.Equal(Board.BoardType.Players4Ludo, data.boardType);
            Assert.Equal(GameLauncher.GroupMode.NoGroup, data.groupMode);
            Assert.Equal(ServerConnectData.TableType.Beginner, data.tableType);
        }

        [Fact]
        public void TooFewCoinsForTheBeginnerFeeShowsTheNeedCoinBox()
        {
            ServerUser account = SignIn();
            account.name = "Bob";
            // The account is one coin below the first table fee, so the beginner table cannot be
            // paid for.
            account.coin = DesignDataEndpoints.TableFees[0] - 1;
            Reload();

            PressModernAndDeclineTutorial();
            // A condition that is never true runs 2 seconds of frames, giving the need-coin box
            // time to appear.
            Host.RunUntil(() => false, 2f);

            Assert.Contains(Localization.Get("Need_Coin_Message"), Host.Texts());
            Assert.Equal("MainMenu", Host.ActiveScene);
        }

        [Fact]
        public void ExperiencedPlayerSeesThreeTablesWithServerFeesAndPrizesAndEntersBeginner()
        {
            ServerUser account = SignIn();
            account.name = "Bob";
            account.xp = 60;
            Reload();

            ABTestOnlineMenuPopup popup = PressModernAndDeclineTutorial().aBTestOnlineMenuPopup;
            Assert.True(Host.RunUntil(() => popup.ListViewContentTransform.childCount == 3, 30f));
            ABTestTableRecord[] rows = popup.ListViewContentTransform.GetComponentsInChildren<ABTestTableRecord>();

            Assert.Equal(new[] { "Beginner", "Professional", "Team table" }, rows.Select(r => r.title.text));
            // The fees of 50, 200 and 100 come from the server. Here each top prize is twice its
            // fee: 100, 400, 200.
            Assert.Equal(new[] { "50", "200", "100" }, rows.Select(r => r.entryFeeValue.text));
            Assert.Equal(new[] { 100, 400, 200 }.Select(c => c.ToString()), rows.Select(r => r.topPrizeValue.text));
            Assert.True(Host.Tap(rows[0].EnterGameButton));
            Assert.Equal(ServerConnectData.TableType.Beginner, LaunchData().tableType);
        }

        [Fact]
        public void ShopItemsAreCachedAtLoginAndDroppedWhenGoingOffline()
        {
            SignIn();
            // Two seconds of frames let the shop fetch made at login finish before the cache is
            // read.
            Host.RunUntil(() => false, 2f);

            ShopItem[] items = null;
            ShopItemsDataManager.Instance.GetData(answer => items = answer);
            Assert.Contains(items, item => item.storeid == "dice_2" && item.itemtype == ShopItem.Type.Dice && item.currency == ShopItem.CurrencyType.Coin);

            server.Stop();
            bool? online = null;
            // With the server stopped, a new login answers false, and after that the shop cache
            // answers null.
            UserLoginManager.Instance.Login(result => online = result);
            Assert.True(Host.RunUntil(() => online == false, 30f));
            items = null;
            ShopItemsDataManager.Instance.GetData(answer => items = answer);
            Assert.Null(items);
        }

        [Fact]
        public void DualRemoteConfigShowsTheVariantModeButtons()
        {
            // The remote config value is set before signing in, so it is already in place when the
            // client starts up.
            server.State.RemoteConfig["DefaultGameMode"] = "Dual";
            SignIn();
            Host.Frames(2);

            var manager = UnityEngine.Object.FindObjectOfType<ABTestManager>();
            Assert.True(manager.VariantGameModeButtons.activeSelf);
            Assert.False(manager.DefaultGameModeButtons.activeSelf);
        }
    }
}
