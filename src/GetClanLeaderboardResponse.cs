/// <summary>
/// The rows of the clan leaderboard, as ClanLeaderboardData entries.
/// </summary>
public class GetClanLeaderboardResponse : ServerResponse
{
    public ClanLeaderboardData[] data;
}
