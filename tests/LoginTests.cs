/*
 * Starts the app from Splash against the test server and checks both outcomes. With the server up,
 * the app signs in, loads the account into UserController, and registers one push token. With the
 * server stopped, it still reaches the main menu, not signed in, and shows the no-internet message
 * until OK is tapped.
 */
using System;
using System.Linq;
using Example;
using GameServer;
using StandIn;
using Xunit;

namespace Tests
{
    public class LoginTests : ServerTest
    {
        private class UserView : IView<User>
        {
            public User Shown;
            public void OnDataChanged(User Data) => Shown = Data;
            public void OnFailedGetInitData() { }
        }

        [Fact]
        public void StartUpSignsInLoadsUserAndReachesMainMenu()
        {
            Host.LoadScene("Splash");

            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            Assert.True(UserLoginManager.Instance.IsLogin);
            ServerUser account = server.State.Users.Values.Single();
            var view = new UserView();
            // Adding a listener must deliver the current user at once, since no frames run before
            // Shown is read.
            UserController.Instance.AddViewListener(view);
            Assert.Equal(account.id, view.Shown.id);
            UserController.Instance.RemoveViewListener(view);
            Assert.True(Host.RunUntil(() => account.PushTokens.Count == 1, 10f));
        }

        [Fact]
        public void StartUpWithServerStoppedReachesMainMenuOfflineAndSaysSoUntilTapped()
        {
            server.Stop();
            Host.LoadScene("Splash");

            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            Assert.False(UserLoginManager.Instance.IsLogin);
            // The splash object has to be gone before the on-screen texts are read.
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<SplashScript>() == null, 10f));
            Assert.Contains(Localization.Get("No_Internet_Message"), Host.Texts());
            Host.Tap(UnityEngine.Object.FindObjectOfType<MessageBox>().OkButton);
            Host.Frames(1);
            Assert.DoesNotContain(Localization.Get("No_Internet_Message"), Host.Texts());
        }
    }
}
