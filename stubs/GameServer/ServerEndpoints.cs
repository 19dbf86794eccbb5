// Stand-in for the game's server: the Servers/* calls, which need no session.
using System;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ServerEndpoints
    {
        /// <summary>
        /// Seconds a lobby waits for users before robots take the empty seats.
        /// </summary>
        public const int LobbyWaitTime = 10;

        private readonly GameServerState state;

        public ServerEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Servers/serverRemoteConfig", RemoteConfig, false);
            host.Route("Servers/checkVersion", CheckVersion, false);
        }

        private ServerReply RemoteConfig(ServerRequest request)
        {
            return ServerReply.Ok(new JObject
            {
                ["lobbyWaitTime"] = LobbyWaitTime,
                ["tagetFPS"] = 60,
                ["serverTickRate"] = 30,
                ["maxConnection"] = 100
            });
        }

        /// <summary>
        /// version= is the app version, networkVersion= the client's network protocol number;
        /// either may be left out, and then it is taken as up to date.
        /// </summary>
        private ServerReply CheckVersion(ServerRequest request)
        {
            bool needForceUpdate = false;
            Version sent;
            Version min;
            if (TryParseVersion(request.Get("version"), out sent) && TryParseVersion(state.MinVersion, out min))
                needForceUpdate = sent < min;

            bool networkNeedUpdate = false;
            int network;
            if (int.TryParse(request.Get("networkVersion"), out network))
                networkNeedUpdate = network < state.NetworkVersion;

            return ServerReply.Ok(new JObject
            {
                ["needForceUpdate"] = needForceUpdate,
                ["networkNeedUpdate"] = networkNeedUpdate,
                ["minVersion"] = state.MinVersion,
                ["networkVersion"] = state.NetworkVersion
            });
        }

        private static bool TryParseVersion(string text, out Version version)
        {
            version = null;
            if (string.IsNullOrEmpty(text))
                return false;
            if (!text.Contains("."))
                text += ".0";
            return Version.TryParse(text, out version);
        }
    }
}
