// Stand-in for the game's server: the coins and trophies each rank of a match earns; the match service pays them and the rank-info request answers them.
using System.Collections.Generic;

namespace GameServer
{
    public static class RankTable
    {
        /// <summary>
        /// Ranks run from 1 to the number of teams (of players when there are no groups); each
        /// earns the award of that place in the table info, which the menu's table rows show.
        /// </summary>
        public static Dictionary<int, RankInfoResponse.RankInfo> For(ServerConnectData.TableType table, int players, GameLauncher.GroupMode group)
        {
            int teams = group == GameLauncher.GroupMode.NoGroup ? players : group.GetGroupInfo().NumberOfGroups;
            var ranks = new Dictionary<int, RankInfoResponse.RankInfo>();
            for (int rank = 1; rank <= teams; rank++)
                ranks[rank] = new RankInfoResponse.RankInfo { coin = DesignDataEndpoints.AwardCoin((int)table, teams, rank), trophy = DesignDataEndpoints.AwardTrophy((int)table, teams, rank) };
            return ranks;
        }
    }
}
