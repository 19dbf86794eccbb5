// Stand-in for the game's server: one clan, serialized with the field names of the client's Clan.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ServerClan
    {
        public ulong id;
        public string name;
        public string badge = "";
        public string description = "";
        public int require_trophy;

        [JsonIgnore]
        public List<ulong> Members = new List<ulong>();

        public JObject ToJson()
        {
            return JObject.FromObject(this);
        }
    }
}
