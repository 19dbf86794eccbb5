// Stand-in for the game's server: the match service, a Mirror server that seats the users who ask for the same kind of match, starts it when it is full or the lobby's wait is over, and ends it.
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;

namespace GameServer
{
    public class MatchService : NetworkManager
    {
        public GameServerState State;
        public readonly List<Match> Matches = new List<Match>();

        public override void OnStartServer()
        {
            NetworkServer.RegisterHandler<ClientNetworkManager.JoinMatchMessage>(OnJoin);
            State.MatchPort = networkPort;
        }

        /// <summary>
        /// The user is the one of the session the cookie names; without one the connection is
        /// closed. A friendly join goes to the match of the user's full friendly match, which waits
        /// for all its members.
        /// </summary>
        private void OnJoin(NetworkConnection conn, ClientNetworkManager.JoinMatchMessage message)
        {
            ServerUser user;
            ServerFriendlyMatch friendly = null;
            lock (State)
            {
                user = State.FindSession(GameServerHost.SessionId(message.cookie));
                if (user != null && message.tableType == ServerConnectData.TableType.Friendly)
                    friendly = State.ClanOf(user.id)?.FriendlyMatches.FirstOrDefault(m => m.state == (int)global::Match.State.NotStarted && m.Seats.Count == m.require_player && m.Seats.Any(s => s.UserId == user.id));
            }
            if (user == null)
            {
                conn.Disconnect();
                return;
            }
            Match match = Matches.FirstOrDefault(m => m.IsOpen && m.Friendly == friendly && m.BoardType == message.boardType && m.TableType == message.tableType && m.GroupMode == message.groupMode);
            if (match == null)
            {
                match = new Match(this, message.boardType, message.tableType, message.groupMode, friendly, friendly == null ? Time.time + ServerEndpoints.LobbyWaitTime : float.PositiveInfinity);
                Matches.Add(match);
            }
            match.Join(conn, user);
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            foreach (Match match in Matches.ToArray())
                match.Leave(conn);
        }

        private void Update()
        {
            foreach (Match match in Matches.Where(m => m.IsOpen && Time.time >= m.StartAt).ToArray())
                match.Start();
        }
    }
}
