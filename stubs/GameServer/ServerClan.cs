// Stand-in for the game's server: the clans, their members and the friendly matches they set up.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer
{
    public class ServerClan
    {
        public ulong id;
        public string name;
        public string badge = "badge1";
        public string description = "";
        public int require_trophy;

        [JsonIgnore]
        public readonly List<ulong> Members = new List<ulong>();

        [JsonIgnore]
        public readonly List<ServerFriendlyMatch> FriendlyMatches = new List<ServerFriendlyMatch>();
    }

    public class ServerFriendlyMatch
    {
        public ulong id;
        public int player;
        public string type;
        public int require_player;
        public int group_mode;
        public int state;
        public long starttime;

        [JsonIgnore]
        public readonly List<Seat> Seats = new List<Seat>();

        public class Seat
        {
            public ulong UserId;
            public int Group;
            /// <summary>Unix seconds of the join or the last keep-alive.</summary>
            public long LastFresh;
        }
    }

    public partial class GameServerState
    {
        public readonly Dictionary<ulong, ServerClan> Clans = new Dictionary<ulong, ServerClan>();
        private ulong nextClanId = 1;
        public ulong NextFriendlyMatchId = 1;

        public ServerClan CreateClan(string name, ServerUser founder)
        {
            var clan = new ServerClan { id = nextClanId++, name = name };
            clan.Members.Add(founder.id);
            Clans[clan.id] = clan;
            return clan;
        }

        /// <summary>The user's clan, or null.</summary>
        public ServerClan ClanOf(ulong userId)
        {
            return Clans.Values.FirstOrDefault(c => c.Members.Contains(userId));
        }
    }
}
