// Stand-in for the game's server: the players a user has blocked in the in-game chat.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class GameServerState
    {
        public readonly List<(ulong from, ulong to)> Blocks = new List<(ulong, ulong)>();
    }

    public class ChatEndpoints
    {
        private readonly GameServerState state;

        public ChatEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Users/blockedUsers", request => ServerReply.Ok(Blocked(request.User.id)), true);
            host.Route("Users/blockUser", request => Block(request, true), true);
            host.Route("Users/deleteBlockUser", request => Block(request, false), true);
        }

        private JArray Blocked(ulong me)
        {
            return new JArray(state.Blocks.Where(b => b.from == me).Select(b => new JObject { ["blocked_user_id"] = b.to }));
        }

        /// <summary>
        /// userId= is the player; any seat may be blocked, robots too.
        /// </summary>
        private ServerReply Block(ServerRequest request, bool block)
        {
            ulong userId;
            if (!ulong.TryParse(request.Get("userId"), out userId) || userId == request.User.id)
                return ServerReply.Error("no such user");
            state.Blocks.Remove((request.User.id, userId));
            if (block)
                state.Blocks.Add((request.User.id, userId));
            return ServerReply.Ok(Blocked(request.User.id));
        }
    }
}
