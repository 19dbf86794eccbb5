/*
 * Runs the client's HTTP layer against a local game server, started afresh for each test and
 * stopped on dispose. Tests send requests and pump frames with Answer until a reply arrives. They
 * then check the reply and what the server saw: the session cookie, gzip unpacking, and that a
 * failing call and a post without a callback each reach the server just once.
 */
using System;
using System.Linq;
using GameServer;
using StandIn;
using Xunit;

namespace Tests
{
    public class HttpTests : IDisposable
    {
        private readonly GameServerHost server = new GameServerHost();

        public HttpTests()
        {
            GameRecorder.ResetEngine();
            // Port 0 lets the server choose a free port, which is read back to point the client's
            // hosts at it.
            server.Start(0);
            Host.PointHostsAt("127.0.0.1:" + server.Port);
        }

        public void Dispose() => server.Stop();

        /// <summary>
        /// A minimal request to any path, so tests can reach routes they add to the server.
        /// </summary>
        private class PathRequest : BaseRequest<ServerResponse>
        {
            private readonly string path;

            public PathRequest(string path)
            {
                this.path = path;
            }

            public override ResponsePromise<ServerResponse> SendRequest()
            {
                SubmitRequest(path);
                return Promise;
            }
        }

        /// <summary>Runs frames until the promise gives its answer.</summary>
        public static T Answer<T>(ResponsePromise<T> promise) where T : ServerResponse
        {
            // answer stays null until Done fires, so a promise that never answers fails the 30
            // second assert.
            T answer = null;
            promise.Done(resp => answer = resp);
            Assert.True(Host.RunUntil(() => answer != null, 30f));
            return answer;
        }

        [Fact]
        public void SessionCookieFromSignInIsSentWithLaterCalls()
        {
            Assert.True(Answer(new GoogleLoginRequest("token-a").SendRequest()).Successful);

            GetUserInfoResponse info = Answer(new GetUserInfoRequest().SendRequest());

            Assert.True(info.Successful);
            Assert.Equal(server.State.Users.Values.Single(u => u.AccountKey == "token-a").id, info.data.id);
        }

        [Fact]
        public void GzipAnswerIsUnpacked()
        {
            ServerConfigResponse config = Answer(new ServerConfigRequest().SendRequest());

            Assert.True(config.Successful);
            Assert.Equal(10, config.data.lobbyWaitTime);
        }

        [Fact]
        public void HttpErrorIsAnsweredOnceAndNotRetried()
        {
            int calls = 0;
            // The route counts its calls and throws, so the client gets a failed answer.
            server.Route("test/fail", request => { calls++; throw new InvalidOperationException(); }, false);

            ServerResponse answer = Answer(new PathRequest("test/fail").SendRequest());
            // A condition that is never true just runs 3 seconds of frames, which gives any retry
            // time to reach the server.
            Host.RunUntil(() => false, 3f);

            Assert.False(answer.Successful);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void PostWithoutCallbackIsSentOnce()
        {
            int calls = 0;
            server.Route("test/once", request => { calls++; return ServerReply.Ok(); }, false);

            string url = UnityEngine.Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL() + "test/once";
            HttpWebRequestSender.Instance.SendPostRequest(new HttpPostRequestData(url, "", null));
            Host.RunUntil(() => false, 3f);

            Assert.Equal(1, calls);
        }
    }
}
