/*
 * Plays two-robot Classic games to the end and looks at the rate-us popup on the results canvas
 * after each game. A count of wins kept in the RateUs file under the persistent data path decides
 * when the popup appears. The third win shows it; Yes opens the store's rating page and stops
 * further asking, while No starts the count again.
 */
using System.IO;
using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rate-us popup needs Code.cs (its analytics), so these run once Code.cs is in the build.
    /// </summary>
    public class RateUsCodeTests
    {
        private static PopupRateUsUi WinOfflineGame()
        {
            OfflineFlow.Start(new OfflineGameLauncher.GameLaunchingData { boardType = Board.BoardType.Players4Classic, groupMode = GameLauncher.GroupMode.NoGroup, playerTypes = new[] { Player.PlayerType.Ai, Player.PlayerType.Ai } });
            OfflineFlow.PlayToResults(_ => { });
            // Transform.Find also finds inactive children, which GameObject.Find does not, so the
            // popup can be checked while hidden.
            return GameObject.Find("/Canvas").transform.Find("PopupRateUs").GetComponent<PopupRateUsUi>();
        }

        [Fact]
        public void ThirdWonGameAsksAndYesOpensTheStoresRatingPage()
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            Assert.False(WinOfflineGame().gameObject.activeSelf);
            Assert.False(WinOfflineGame().gameObject.activeSelf);
            PopupRateUsUi popup = WinOfflineGame();
            Assert.True(popup.gameObject.activeSelf);

            Host.Tap(popup.transform.Find("YesButton").GetComponent<Button>());

            // Exactly one rating page is opened, its address built from the application
            // identifier.
            Assert.Equal(new[] { "bazaar://details?id=" + Application.identifier }, Bazaar.RatingPagesOpened);
            Assert.False(popup.gameObject.activeSelf);
            Assert.False(WinOfflineGame().gameObject.activeSelf);
        }

        [Fact]
        public void NoStartsTheCountOfWinsAgain()
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            // Saves a state of two counted wins, not yet rated, so the very next win is the third.
            File.WriteAllText(Path.Combine(Host.PersistentDataPath, "RateUs"), "{\"rated\":false,\"winCounter\":2}");
            PopupRateUsUi popup = WinOfflineGame();
            Assert.True(popup.gameObject.activeSelf);

            Host.Tap(popup.transform.Find("NoButton").GetComponent<Button>());

            Assert.False(popup.gameObject.activeSelf);
            Assert.False(WinOfflineGame().gameObject.activeSelf);
            Assert.False(WinOfflineGame().gameObject.activeSelf);
            // After No, the first two wins stay quiet and the third shows the popup again.
            Assert.True(WinOfflineGame().gameObject.activeSelf);
            Assert.Empty(Bazaar.RatingPagesOpened);
        }
    }
}
