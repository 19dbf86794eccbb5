// Stand-in for the game's server: one match, its lobby, its seats (a NetworkPlayer each, robots with the project's NetworkAIBehaviour), the project's rules, the entry fee at its start and the rank rewards at its end.
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;

namespace GameServer
{
    public class Match : IGameEventHandler
    {
        private const ulong RobotIds = 1000000;

        /// <summary>
        /// The experience of a match played to its end: the first one reaches level 2.
        /// </summary>
        private const int MatchXp = 50;
        private static readonly RankInfoResponse.RankInfo Resigned = new RankInfoResponse.RankInfo { coin = 0, trophy = -20 };
        private static readonly RankInfoResponse.RankInfo Penalised = new RankInfoResponse.RankInfo { coin = 0, trophy = -15 };
        private static readonly RankInfoResponse.RankInfo Unpaid = new RankInfoResponse.RankInfo { coin = 0, trophy = 0 };

        public readonly Board.BoardType BoardType;
        public readonly ServerConnectData.TableType TableType;
        public readonly GameLauncher.GroupMode GroupMode;
        public readonly float StartAt;

        /// <summary>
        /// The clan's friendly match whose members this match seats, or null.
        /// </summary>
        public readonly ServerFriendlyMatch Friendly;

        private readonly MatchService service;
        private readonly List<(NetworkConnection conn, ServerUser user)> humans = new List<(NetworkConnection, ServerUser)>();
        private readonly List<IGameEventHandler> handlers = new List<IGameEventHandler>();
        private NetworkPlayer[] seats;

        /// <summary>The index in humans of the user at each seat, or -1 for a robot.</summary>
        private int[] humanAt;
        private Game game;

        public Match(MatchService service, Board.BoardType boardType, ServerConnectData.TableType tableType, GameLauncher.GroupMode groupMode, ServerFriendlyMatch friendly, float startAt)
        {
            this.service = service;
            BoardType = boardType;
            TableType = tableType;
            GroupMode = groupMode;
            Friendly = friendly;
            StartAt = startAt;
        }

        public bool IsOpen => seats == null;

        public void Join(NetworkConnection conn, ServerUser user)
        {
            humans.Add((conn, user));
            if (humans.Count == (Friendly == null ? Board.GetMaxPlayerCount(BoardType) : Friendly.require_player))
                Start();
            else
                SendUsers(humans.Select(h => Profile(h.user)).ToArray());
        }

        /// <summary>
        /// A user who leaves the lobby frees the seat; one who leaves the match has resigned, and
        /// the rules drop the seat.
        /// </summary>
        public void Leave(NetworkConnection conn)
        {
            int index = humans.FindIndex(h => h.conn == conn);
            if (index < 0)
                return;
            if (IsOpen)
            {
                humans.RemoveAt(index);
                if (humans.Count == 0)
                    service.Matches.Remove(this);
                else
                    SendUsers(humans.Select(h => Profile(h.user)).ToArray());
                return;
            }
            int seat = System.Array.IndexOf(humanAt, index);
            seats[seat].State.isUserConnected = false;
            Resign(seat);
        }

        private void Resign(int seat)
        {
            seats[seat].State.isResigned = true;
            lock (service.State)
                service.State.Playing.Remove(humans[humanAt[seat]].user.id);
            game.KickPlayerByIndex(seat);
        }

        /// <summary>
        /// The users take the first seats, robots the rest; in a friendly match with teams each member
        /// takes a seat of the team they chose. Every user sees every seat. Each user pays
        /// the table's entry fee and is playing this match until it ends or they resign; a friendly
        /// match has launched.
        /// </summary>
        public void Start()
        {
            seats = new NetworkPlayer[Board.GetMaxPlayerCount(BoardType)];
            humanAt = Enumerable.Repeat(-1, seats.Length).ToArray();
            bool byTeam = Friendly != null && GroupMode != GameLauncher.GroupMode.NoGroup;
            for (int h = 0; h < humans.Count; h++)
            {
                int group = byTeam ? Friendly.Seats.First(s => s.UserId == humans[h].user.id).Group : -1;
                humanAt[Enumerable.Range(0, seats.Length).First(i => humanAt[i] < 0 && (group < 0 || i % GroupMode.GetGroupInfo().NumberOfGroups == group))] = h;
            }
            for (int i = 0; i < seats.Length; i++)
            {
                bool human = humanAt[i] >= 0;
                NetworkPlayer seat = Object.Instantiate(service.playerPrefab).GetComponent<NetworkPlayer>();
                seat.tableType = TableType;
                seat.State = new PlayersState.State { playerIndex = i, isUserConnected = human };
                seat.PlayerDataObject = Profile(human ? humans[humanAt[i]].user : Robot(i));
                seat.GetComponent<ServerChat>().Seats = seats.Length;
                seat.PlayerDataObject.PlayerType = human ? Player.PlayerType.Human : Player.PlayerType.Ai;
                seat.PlayerDataObject.GroupNumber = GroupMode == GameLauncher.GroupMode.NoGroup ? i : i % GroupMode.GetGroupInfo().NumberOfGroups;
                foreach (var h in humans)
                    seat.netIdentity.AddObserver(h.conn);
                if (human)
                {
                    NetworkServer.AddPlayerForConnection(humans[humanAt[i]].conn, seat.gameObject);
                    int index = i;
                    seat.Resigned += () => Resign(index);
                    handlers.Add(seat);
                }
                else
                {
                    handlers.Add(seat.gameObject.AddComponent<NetworkAIBehaviour>());
                    NetworkServer.Spawn(seat.gameObject);
                }
                seats[i] = seat;
            }
            SendUsers(seats.Select(s => (UserProfileBasic)s.PlayerDataObject).ToArray());
            var info = new MatchInfo
            {
                Match = new global::Match { state = global::Match.State.Started, player = seats.Length, group_mode = GroupMode, starttime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                Usermatch = humans.Select(h => new Usermatch { user_id = h.user.id, table_type = TableType }).ToArray()
            };
            lock (service.State)
            {
                foreach (var h in humans)
                {
                    h.user.coin -= DesignDataEndpoints.TableFees[(int)TableType];
                    service.State.Playing[h.user.id] = info;
                }
                if (Friendly != null)
                    Friendly.state = (int)global::Match.State.Started;
            }
            bool modern = BoardType == Board.BoardType.Players4Ludo || BoardType == Board.BoardType.Players6Ludo;
            game = modern ? new LudoGame(BoardType, seats, this) : (Game)new MenschGame(BoardType, seats, this);
            game.InitGame();
        }

        /// <summary>
        /// A robot has an account, so that a user may report it or ask it for friendship.
        /// </summary>
        private ServerUser Robot(int seat)
        {
            var robot = new ServerUser { id = RobotIds + (ulong)seat, name = "Robot " + (seat + 1) };
            lock (service.State)
                service.State.Users[robot.id] = robot;
            return robot;
        }

        private void SendUsers(UserProfileBasic[] users)
        {
            foreach (var h in humans.Where(h => h.conn.IsConnecedAndReady()))
                h.conn.Send(new ClientNetworkManager.LobbyUsersMessage { users = users });
        }

        private static PlayerData Profile(ServerUser user)
        {
            return new PlayerData { id = user.id, name = user.name, dice = user.dice, ring = user.ring, symbol = user.symbol, colour4 = user.colour4, colour6 = user.colour6, avg_win_rank = user.avg_win_rank, vip = user.vip };
        }

        public void InitGameState(string gameInfoJson) => handlers.ForEach(h => h.InitGameState(gameInfoJson));

        public void UpdateGameState(string gameinfoJson) => handlers.ForEach(h => h.UpdateGameState(gameinfoJson));

        public void OnThrowDice(int playerIndex, int diceValue) => handlers.ForEach(h => h.OnThrowDice(playerIndex, diceValue));

        public void OnCurrentPlayerChanged(int playerIndex) => handlers.ForEach(h => h.OnCurrentPlayerChanged(playerIndex));

        public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty) =>
            handlers.ForEach(h => h.OnPlayerFinishGame(playerIndex, playerId, rank, teamCount, hasPenalty));

        /// <summary>
        /// Fills in who resigned or was penalised, pays each user the reward of their team's rank
        /// (nothing and 20 trophies off for resigning, 15 off for a penalty, as the results show;
        /// nothing at all in a friendly match) and MatchXp to those who did not resign, counts each
        /// user's single or team game and win, ends each user's free-text chat (bought for one
        /// match: its single pay), tells the seats, and ends the match, once: a
        /// user who leaves after the last move makes the rules end the game again.
        /// </summary>
        public void OnGameEnd(EndGameResultData endGameResult)
        {
            if (!service.Matches.Remove(this))
                return;
            endGameResult.PenaltyUserIds = seats.Where(s => s.State.inactivePenalty > 0).Select(s => s.PlayerDataObject.id).ToArray();
            endGameResult.ResignUserIds = seats.Where(s => s.State.isResigned).Select(s => s.PlayerDataObject.id).ToArray();
            var rewards = RankTable.For(TableType, seats.Length, GroupMode);
            lock (service.State)
            {
                for (int rank = 1; rank <= endGameResult.WinnersTeams.Length; rank++)
                {
                    foreach (int member in endGameResult.WinnersTeams[rank - 1].TeamMembers.Where(m => humanAt[m] >= 0))
                    {
                        ServerUser user = humans[humanAt[member]].user;
                        var reward = TableType == ServerConnectData.TableType.Friendly ? Unpaid : seats[member].State.isResigned ? Resigned : seats[member].State.inactivePenalty > 0 ? Penalised : rewards[rank];
                        user.coin += reward.coin;
                        user.dailytrophy += reward.trophy;
                        user.weeklytrophy += reward.trophy;
                        user.totaltrophy += reward.trophy;
                        if (!seats[member].State.isResigned)
                        {
                            user.xp += MatchXp;
                            service.State.Playing.Remove(user.id);
                        }
                        int won = rank == 1 && !seats[member].State.isResigned ? 1 : 0;
                        if (GroupMode == GameLauncher.GroupMode.NoGroup)
                        {
                            user.NoGroupGames++;
                            user.NoGroupWins += won;
                        }
                        else
                        {
                            user.TwoVsTwoGames++;
                            user.TwoVsTwoWins += won;
                        }
                        user.Bank.Remove("in_game_chat");
                    }
                }
            }
            handlers.ForEach(h => h.OnGameEnd(endGameResult));
            foreach (NetworkPlayer seat in seats)
                NetworkServer.Destroy(seat.gameObject);
        }
    }
}
