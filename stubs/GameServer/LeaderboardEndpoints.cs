// Stand-in for the game's server: leaderboards, public profiles, clan info, reports and friend requests.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class LeaderboardEndpoints
    {
        private readonly GameServerState state;

        public LeaderboardEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Leaderboards/getLeaderboard", GetLeaderboard, true);
            host.Route("Leaderboards/getClanLeaderboard", GetClanLeaderboard, true);
            host.Route("Users/getPublicProfile", GetPublicProfile, true);
            host.Route("Clans/getClanInfo", GetClanInfo, true);
            host.Route("Reports/submitReport", SubmitReport, true);
            host.Route("Friends/sendFriendRequest", SendFriendRequest, true);
            host.Route("Friends/getFriends", GetFriends, true);
        }

        /// <summary>
        /// type= Overall, Weekly or Daily: every user by that trophy count, most first, then by id.
        /// </summary>
        private ServerReply GetLeaderboard(ServerRequest request)
        {
            Func<ServerUser, int> trophy;
            switch (request.Get("type"))
            {
                case "Overall": trophy = u => u.totaltrophy; break;
                case "Weekly": trophy = u => u.weeklytrophy; break;
                case "Daily": trophy = u => u.dailytrophy; break;
                default: return ServerReply.Error("unknown leaderboard type");
            }

            var rows = new JArray();
            foreach (ServerUser user in state.Users.Values.OrderByDescending(trophy).ThenBy(u => u.id))
            {
                rows.Add(new JObject
                {
                    ["id"] = user.id, ["name"] = user.name, ["trophy"] = trophy(user), ["ring"] = user.ring,
                    ["symbol"] = user.symbol, ["color"] = user.colour6, ["rank"] = rows.Count + 1,
                    ["clientId"] = request.User.id, ["vip"] = user.vip
                });
            }
            return ServerReply.Ok(rows);
        }

        private ServerReply GetClanLeaderboard(ServerRequest request)
        {
            ServerClan own = state.ClanOf(request.User.id);
            var rows = new JArray();
            foreach (ServerClan clan in state.Clans.Values.OrderByDescending(ClanTrophy).ThenBy(c => c.id))
            {
                rows.Add(new JObject
                {
                    ["id"] = clan.id, ["rank"] = rows.Count + 1, ["name"] = clan.name, ["trophy"] = ClanTrophy(clan),
                    ["badge"] = clan.badge, ["clientClanId"] = own == null ? null : own.id
                });
            }
            return ServerReply.Ok(rows);
        }

        /// <summary>
        /// A clan has the total trophies of its members.
        /// </summary>
        private int ClanTrophy(ServerClan clan)
        {
            return clan.Members.Sum(id => state.FindUser(id).totaltrophy);
        }

        private ServerReply GetPublicProfile(ServerRequest request)
        {
            ServerUser user = FindUser(request, "userId");
            if (user == null)
                return ServerReply.Error("no such user");

            JObject info = user.ToBasicJson();
            info["xp"] = user.xp;
            info["totaltrophy"] = user.totaltrophy;
            info["lastlogindate"] = user.lastlogindate;
            ServerClan clan = state.ClanOf(user.id);
            MatchInfo match;
            return ServerReply.Ok(new JObject
            {
                ["userInfo"] = info,
                ["matchInfo"] = state.Playing.TryGetValue(user.id, out match) ? JObject.FromObject(match) : null,
                ["clanInfo"] = clan == null ? null : new JObject { ["Clan"] = JObject.FromObject(clan) },
                ["matchStatus"] = new JObject
                {
                    ["TwoVsTwo"] = new JObject { ["all"] = user.TwoVsTwoGames, ["win"] = user.TwoVsTwoWins },
                    ["NoGroup"] = new JObject { ["all"] = user.NoGroupGames, ["win"] = user.NoGroupWins }
                }
            });
        }

        private ServerReply GetClanInfo(ServerRequest request)
        {
            ulong id;
            ServerClan clan;
            if (!ulong.TryParse(request.Get("clanId"), out id) || !state.Clans.TryGetValue(id, out clan))
                return ServerReply.Error("no such clan");
            return ServerReply.Ok(new JObject
            {
                ["Clan"] = JObject.FromObject(clan),
                ["trophy"] = ClanTrophy(clan),
                ["members"] = new JArray(clan.Members.Select(m => state.FindUser(m).ToBasicJson()))
            });
        }

        private ServerReply SubmitReport(ServerRequest request)
        {
            ulong extra;
            ServerUser user = FindUser(request, "userId");
            if (user == null || string.IsNullOrEmpty(request.Get("type")) || !ulong.TryParse(request.Get("extra"), out extra))
                return ServerReply.Error("type, userId and extra are needed");
            state.Reports.Add((request.User.id, request.Get("type"), request.Get("content") ?? "", user.id, extra));
            return ServerReply.Ok();
        }

        private ServerReply SendFriendRequest(ServerRequest request)
        {
            ServerUser user = FindUser(request, "userId");
            if (user == null || user == request.User)
                return ServerReply.Error("no such user");
            if (!state.FriendRequests.Contains((request.User.id, user.id)))
                state.FriendRequests.Add((request.User.id, user.id));
            return ServerReply.Ok();
        }

        private ServerReply GetFriends(ServerRequest request)
        {
            ulong me = request.User.id;
            var friends = new JArray();
            foreach (var pair in state.Friends.Where(f => f.a == me || f.b == me))
            {
                ServerUser friend = state.FindUser(pair.a == me ? pair.b : pair.a);
                friends.Add(new JObject { ["id"] = friend.id, ["name"] = friend.name });
            }
            return ServerReply.Ok(friends);
        }

        private ServerUser FindUser(ServerRequest request, string key)
        {
            ulong id;
            return ulong.TryParse(request.Get(key), out id) ? state.FindUser(id) : null;
        }
    }
}
