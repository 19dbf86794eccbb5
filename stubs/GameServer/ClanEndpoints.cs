// Stand-in for the game's server: the Clans/* calls, the user's clan and the clan's friendly matches.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ClanEndpoints
    {
        /// <summary>
        /// A waiting player who sent no keep-alive for this long leaves the match.
        /// </summary>
        public const long FreshTimeoutSeconds = 60;

        private const int NotStarted = 0;

        /// <summary>
        /// Groups and players per group of each group mode, by its number; NoGroup has none.
        /// </summary>
        private static readonly int[][] Groups = { null, new[] { 2, 2 }, new[] { 3, 2 }, new[] { 2, 3 } };

        private readonly GameServerState state;

        public ClanEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Clans/getMyClan", GetMyClan, true);
            host.Route("Clans/createClan", CreateClan, true);
            host.Route("Clans/joinClan", JoinClan, true);
            host.Route("Clans/editClan", EditClan, true);
            host.Route("Clans/getFriendlyMatches", GetFriendlyMatches, true);
            host.Route("Clans/createFriendlyMatch", CreateFriendlyMatch, true);
            host.Route("Clans/joinFriendlyMatch", JoinFriendlyMatch, true);
            host.Route("Clans/leaveFriendlyMatch", LeaveFriendlyMatch, true);
            host.Route("Clans/freshFriendlyMatch", FreshFriendlyMatch, true);
        }

        private ServerReply GetMyClan(ServerRequest request)
        {
            ServerClan clan = state.ClanOf(request.User.id);
            return ServerReply.Ok(clan == null ? null : new JObject { ["Clan"] = JObject.FromObject(clan) });
        }

        private ServerReply CreateClan(ServerRequest request)
        {
            if (state.ClanOf(request.User.id) != null)
                return ServerReply.Error("already in a clan");
            string name = (request.Get("name") ?? "").Trim();
            if (name.Length == 0)
                return ServerReply.Error("name is empty");
            return ServerReply.Ok(JObject.FromObject(state.CreateClan(name, request.User)));
        }

        private ServerReply JoinClan(ServerRequest request)
        {
            ulong id;
            ServerClan clan;
            if (!ulong.TryParse(request.Get("clan_id"), out id) || !state.Clans.TryGetValue(id, out clan))
                return ServerReply.Error("no such clan");
            if (state.ClanOf(request.User.id) != null)
                return ServerReply.Error("already in a clan");
            if (request.User.totaltrophy < clan.require_trophy)
                return ServerReply.Error("not enough trophies");
            clan.Members.Add(request.User.id);
            return ServerReply.Ok();
        }

        private ServerReply EditClan(ServerRequest request)
        {
            ServerClan clan = state.ClanOf(request.User.id);
            int trophy;
            if (clan == null || request.Get("clan_id") != clan.id.ToString())
                return ServerReply.Error("not a member of this clan");
            string name = (request.Get("name") ?? "").Trim();
            if (name.Length == 0 || !int.TryParse(request.Get("require_trophy"), out trophy))
                return ServerReply.Error("name or require_trophy is missing");
            clan.name = name;
            clan.badge = request.Get("badge") ?? clan.badge;
            clan.description = request.Get("description") ?? "";
            clan.require_trophy = trophy;
            return ServerReply.Ok();
        }

        private ServerReply GetFriendlyMatches(ServerRequest request)
        {
            ServerClan clan = state.ClanOf(request.User.id);
            if (clan == null || request.Get("clan_id") != clan.id.ToString())
                return ServerReply.Error("not a member of this clan");
            foreach (ServerFriendlyMatch match in clan.FriendlyMatches.Where(m => m.state == NotStarted))
                match.Seats.RemoveAll(s => request.Now - s.LastFresh > FreshTimeoutSeconds);
            clan.FriendlyMatches.RemoveAll(m => m.Seats.Count == 0);
            return ServerReply.Ok(new JArray(clan.FriendlyMatches.Select(ToJson)));
        }

        private ServerReply CreateFriendlyMatch(ServerRequest request)
        {
            ServerClan clan = state.ClanOf(request.User.id);
            int player;
            int groupMode;
            int requirePlayer;
            string type = request.Get("type");
            if (clan == null)
                return ServerReply.Error("not in a clan");
            if (WaitingMatchOf(clan, request.User.id) != null)
                return ServerReply.Error("already waiting in a friendly match");
            if (!int.TryParse(request.Get("player"), out player) || (player != 4 && player != 6) ||
                (type != "classic" && type != "modern") ||
                !int.TryParse(request.Get("group_mode"), out groupMode) || groupMode < 0 || groupMode >= Groups.Length ||
                (groupMode > 0 && Groups[groupMode][0] * Groups[groupMode][1] != player) ||
                !int.TryParse(request.Get("require_player"), out requirePlayer) || requirePlayer < 2 || requirePlayer > player ||
                (groupMode > 0 && requirePlayer != player))
                return ServerReply.Error("player, type, group_mode or require_player is not valid");

            var match = new ServerFriendlyMatch
            {
                id = state.NextFriendlyMatchId++, player = player, type = type, group_mode = groupMode,
                require_player = requirePlayer, state = NotStarted, starttime = request.Now
            };
            match.Seats.Add(new ServerFriendlyMatch.Seat { UserId = request.User.id, Group = 0, LastFresh = request.Now });
            clan.FriendlyMatches.Add(match);
            return ServerReply.Ok(ToJson(match));
        }

        private ServerReply JoinFriendlyMatch(ServerRequest request)
        {
            ServerClan clan = state.ClanOf(request.User.id);
            ServerFriendlyMatch match = FindMatch(clan, request);
            int group;
            if (match == null || match.state != NotStarted || match.Seats.Count >= match.require_player)
                return ServerReply.Error("the match cannot be joined");
            if (WaitingMatchOf(clan, request.User.id) != null)
                return ServerReply.Error("already waiting in a friendly match");
            if (match.group_mode == 0)
                group = match.Seats.Count;
            else if (!int.TryParse(request.Get("group_number"), out group) || group < 0 || group >= Groups[match.group_mode][0] ||
                     match.Seats.Count(s => s.Group == group) >= Groups[match.group_mode][1])
                return ServerReply.Error("the team is full");
            match.Seats.Add(new ServerFriendlyMatch.Seat { UserId = request.User.id, Group = group, LastFresh = request.Now });
            return ServerReply.Ok(ToJson(match));
        }

        private ServerReply LeaveFriendlyMatch(ServerRequest request)
        {
            ServerClan clan = state.ClanOf(request.User.id);
            ServerFriendlyMatch match = FindMatch(clan, request);
            if (match == null || match.state != NotStarted || match.Seats.RemoveAll(s => s.UserId == request.User.id) == 0)
                return ServerReply.Error("not waiting in this match");
            if (match.Seats.Count == 0)
                clan.FriendlyMatches.Remove(match);
            return ServerReply.Ok();
        }

        private ServerReply FreshFriendlyMatch(ServerRequest request)
        {
            ServerFriendlyMatch match = FindMatch(state.ClanOf(request.User.id), request);
            ServerFriendlyMatch.Seat seat = match?.Seats.FirstOrDefault(s => s.UserId == request.User.id);
            if (seat == null)
                return ServerReply.Error("not in this match");
            seat.LastFresh = request.Now;
            return ServerReply.Ok();
        }

        private static ServerFriendlyMatch FindMatch(ServerClan clan, ServerRequest request)
        {
            return clan?.FriendlyMatches.FirstOrDefault(m => m.id.ToString() == request.Get("friendly_match_id"));
        }

        private static ServerFriendlyMatch WaitingMatchOf(ServerClan clan, ulong userId)
        {
            return clan.FriendlyMatches.FirstOrDefault(m => m.state == NotStarted && m.Seats.Any(s => s.UserId == userId));
        }

        /// <summary>
        /// The match as the client's GetFriendlyMatchData reads it.
        /// </summary>
        private JObject ToJson(ServerFriendlyMatch match)
        {
            var users = new JArray(match.Seats.Select(s => new JObject
            {
                ["user_id"] = s.UserId,
                ["group_number"] = s.Group,
                ["rank"] = 0,
                ["status"] = 0,
                ["table_type"] = 3,
                ["user"] = state.FindUser(s.UserId).ToBasicJson()
            }));
            return new JObject
            {
                ["FriendlyMatch"] = new JObject { ["id"] = match.id },
                ["matchInfo"] = new JObject { ["Match"] = JObject.FromObject(match), ["Usermatch"] = users }
            };
        }
    }
}
