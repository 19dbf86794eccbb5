using System;
using System.Linq;
using Example;
using GameServer;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A fresh engine with the example's scenes and the server stand-in in this process, which the
    /// client's fixed hosts are sent to; the device's account is alice's.
    /// </summary>
    public abstract class ServerTest : IDisposable
    {
        protected readonly GameServerHost server = new GameServerHost();

        protected ServerTest()
        {
            GameRecorder.ResetEngine();
            Scenes.Register();
            Host.GoogleAccount = "alice@example.com";
            server.Start(0);
            Host.PointHostsAt("127.0.0.1:" + server.Port);
        }

        public virtual void Dispose() => server.Stop();

        /// <summary>Starts as the player does, to the main menu; the one user on the server.</summary>
        protected ServerUser SignIn()
        {
            Host.LoadScene("Splash");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "MainMenu", 30f));
            return server.State.Users.Values.Single();
        }
    }
}
