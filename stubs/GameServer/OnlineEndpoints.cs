// Stand-in for the game's server: the online match calls, the match service's address and the rewards of each rank.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class OnlineEndpoints
    {
        private readonly GameServerState state;

        public OnlineEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Servers/multiplayerIp", MultiplayerIp, true);
            host.Route("Servers/rankInfo", RankInfo, true);
        }

        /// <summary>
        /// The only region lists this server's own match service.
        /// </summary>
        private ServerReply MultiplayerIp(ServerRequest request)
        {
            return ServerReply.Ok(new JObject
            {
                ["iran"] = new JArray { new JObject { ["ip"] = "127.0.0.1", ["port"] = state.MatchPort } }
            });
        }

        private ServerReply RankInfo(ServerRequest request)
        {
            var table = (ServerConnectData.TableType)int.Parse(request.Get("tableType"));
            var group = (GameLauncher.GroupMode)int.Parse(request.Get("groupMode"));
            return ServerReply.Ok(RankTable.For(table, int.Parse(request.Get("player")), group));
        }
    }
}
