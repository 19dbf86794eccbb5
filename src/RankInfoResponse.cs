using System.Collections.Generic;

/// <summary>
/// The coins and trophies of each rank of a table, keyed by 1-based rank.
/// </summary>
public class RankInfoResponse : ServerResponse
{
    public class RankInfo
    {
        public int coin;
        public int trophy;
    }

    public Dictionary<int, RankInfo> data;
}
