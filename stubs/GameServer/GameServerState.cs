// Stand-in for the game's server: the accounts and sessions it keeps in memory.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameServerState
    {
        public const string SessionCookie = "SESSIONID";

        public readonly Dictionary<ulong, ServerUser> Users = new Dictionary<ulong, ServerUser>();
        public readonly List<(ulong from, string type, string content, ulong userId, ulong extra)> Reports = new List<(ulong, string, string, ulong, ulong)>();
        public readonly List<(ulong from, ulong to)> FriendRequests = new List<(ulong, ulong)>();
        public readonly List<(ulong a, ulong b)> Friends = new List<(ulong, ulong)>();
        private readonly Dictionary<string, ServerUser> byAccountKey = new Dictionary<string, ServerUser>(StringComparer.Ordinal);
        private readonly Dictionary<string, ulong> sessions = new Dictionary<string, ulong>(StringComparer.Ordinal);
        private ulong nextUserId = 1;

        /// <summary>
        /// Version checks: an app version below this must update first.
        /// </summary>
        public string MinVersion = "0";

        /// <summary>
        /// Version checks: a client with a lower network version cannot play online.
        /// </summary>
        public int NetworkVersion = 1;

        /// <summary>
        /// The remote settings the client reads by key.
        /// </summary>
        public readonly Dictionary<string, string> RemoteConfig = new Dictionary<string, string> { { "DefaultGameMode", "Ludo" } };
        public readonly AdsAgency Ads = new AdsAgency();

        /// <summary>
        /// The port of this server's match service, which the multiplayer address names.
        /// </summary>
        public int MatchPort;

        /// <summary>
        /// The running match of each user in one, as the public profile answers it.
        /// </summary>
        public readonly Dictionary<ulong, MatchInfo> Playing = new Dictionary<ulong, MatchInfo>();

        public ServerUser FindOrCreateAccount(string accountKey)
        {
            ServerUser user;
            if (byAccountKey.TryGetValue(accountKey, out user))
                return user;

            user = new ServerUser { id = nextUserId++, AccountKey = accountKey };
            Users[user.id] = user;
            byAccountKey[accountKey] = user;
            return user;
        }

        public string OpenSession(ServerUser user)
        {
            string id = Guid.NewGuid().ToString("N");
            sessions[id] = user.id;
            return id;
        }

        public ServerUser FindSession(string sessionId)
        {
            ulong userId;
            if (sessionId == null || !sessions.TryGetValue(sessionId, out userId))
                return null;
            return Users[userId];
        }

        public ServerUser FindUser(ulong id)
        {
            ServerUser user;
            return Users.TryGetValue(id, out user) ? user : null;
        }
    }
}
