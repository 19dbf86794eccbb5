// Stand-in for the game's server: the coins and trophies each rank of a match earns; the match service pays them and the rank-info request answers them.
using System.Collections.Generic;

namespace GameServer
{
    public static class RankTable
    {
        /// <summary>
        /// Coins per rank step, by ServerConnectData.TableType: Beginner, Intermediate,
        /// Professional, Friendly.
        /// </summary>
        private static readonly int[] Stakes = { 50, 200, 500, 0 };

        /// <summary>
        /// Ranks run from 1 to the number of teams (of players when there are no groups); of n
        /// ranks, rank r earns stake * (n - r) coins and 10 * (n - r) trophies, the last nothing.
        /// </summary>
        public static Dictionary<int, RankInfoResponse.RankInfo> For(ServerConnectData.TableType table, int players, GameLauncher.GroupMode group)
        {
            int teams = group == GameLauncher.GroupMode.NoGroup ? players : group.GetGroupInfo().NumberOfGroups;
            var ranks = new Dictionary<int, RankInfoResponse.RankInfo>();
            for (int rank = 1; rank <= teams; rank++)
                ranks[rank] = new RankInfoResponse.RankInfo { coin = Stakes[(int)table] * (teams - rank), trophy = 10 * (teams - rank) };
            return ranks;
        }
    }
}
