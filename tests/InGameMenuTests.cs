/*
 * Starts an offline human-versus-AI game on a chosen board, opens the in-game menu, and drives its
 * buttons: quit answered yes or no, the sound toggle, and the help pages. Each test resets the
 * engine first. StartGame registers the scenes, launches the game, taps the menu button, and
 * returns the extra popup that opens.
 */
using Example;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InGameMenuTests
    {
        private static InGameExtraPopupUi StartGame(Board.BoardType type)
        {
            Scenes.Register();
            var human = Player.PlayerType.Human;
            OfflineFlow.Start(new OfflineGameLauncher.GameLaunchingData { boardType = type, groupMode = GameLauncher.GroupMode.NoGroup, playerTypes = new[] { human, Player.PlayerType.Ai } });
            Host.Tap(Visualiser.instance.MenuButton);
            return Visualiser.instance.ExtraPopup;
        }

        [Fact]
        public void QuitWithYesReturnsToTheMainMenu()
        {
            GameRecorder.ResetEngine();
            InGameExtraPopupUi menu = StartGame(Board.BoardType.Players4Classic);

            Host.Tap(InGameMenuFlow.ButtonOf(menu, "QuitButton"));
            // Quit hides the menu and shows the leave confirmation with its title and question.
            Assert.False(menu.gameObject.activeSelf);
            Assert.Equal(new[] { "Leave the game", "Do you want to leave this game and go back to the menu?" }, Host.Texts(menu.concedeGamePopup.gameObject));
            Host.Tap(InGameMenuFlow.ButtonOf(menu.concedeGamePopup, "YesButton"));
            // Errors are checked before the frame that changes scenes. The main menu becomes
            // active only after that frame.
            Assert.Empty(Host.Errors);
            Host.Frame();

            Assert.Equal("MainMenu", Host.ActiveScene);
        }

        [Fact]
        public void QuitWithNoStaysInTheGame()
        {
            GameRecorder.ResetEngine();
            InGameExtraPopupUi menu = StartGame(Board.BoardType.Players4Ludo);

            Host.Tap(InGameMenuFlow.ButtonOf(menu, "QuitButton"));
            Host.Tap(InGameMenuFlow.ButtonOf(menu.concedeGamePopup, "NoButton"));
            // Three frames give any scene change time to happen before the scene is read.
            Host.Frames(3);

            Assert.Equal("Game", Host.ActiveScene);
            Assert.False(menu.concedeGamePopup.gameObject.activeSelf);
        }

        /// <summary>
        /// Muting is saved on the device: after a restart the game is still muted, and the next tap
        /// restores the level the player had before muting.
        /// </summary>
        [Fact]
        public void SoundMutesAndRestoresTheEarlierLevelAcrossARestart()
        {
            GameRecorder.ResetEngine();
            SettingController.Instance.SetSoundVolume(0.6f);
            InGameExtraPopupUi menu = StartGame(Board.BoardType.Players4Classic);

            Host.Tap(InGameMenuFlow.ButtonOf(menu, "SoundButton"));
            // While muted, the sound reads as off with level 0.001. The 0.6 set before the game
            // comes back only on the unmute tap.
            Assert.Equal("off, saved level 0.001", InGameMenuFlow.Sound(menu));
            Assert.True(AudioVolumeManager.Instance.IsSfxMuted());

            // Host.Reset alone keeps the data folder that ResetEngine chose, so the saved mute
            // survives the restart.
            Host.Reset();
            menu = StartGame(Board.BoardType.Players4Classic);
            Assert.Equal("off, saved level 0.001", InGameMenuFlow.Sound(menu));
            Host.Tap(InGameMenuFlow.ButtonOf(menu, "SoundButton"));

            Assert.Equal("on, saved level 0.6", InGameMenuFlow.Sound(menu));
            Assert.False(AudioVolumeManager.Instance.IsSfxMuted());
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData(Board.BoardType.Players6Classic, "Classic")]
        [InlineData(Board.BoardType.Players4Ludo, "Modern")]
        public void HelpShowsThePagesOfTheBoardsFamily(Board.BoardType type, string section)
        {
            GameRecorder.ResetEngine();
            InGameExtraPopupUi menu = StartGame(type);

            Host.Tap(InGameMenuFlow.ButtonOf(menu, "HelpButton"));

            // Help pages spawn under this canvas node. There are five, each starting with the
            // family name: Classic for the six-player classic board and Modern for Ludo.
            var pages = Host.Texts(GameObject.Find("/Canvas/HelpSystemSpawnHere"));
            Assert.Equal(5, pages.Count);
            Assert.All(pages, page => Assert.StartsWith(section + ": ", page));
            Assert.False(menu.gameObject.activeSelf);
        }
    }
}
