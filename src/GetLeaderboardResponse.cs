/// <summary>
/// The rows of the leaderboard asked for, as LeaderboardData entries.
/// </summary>
public class GetLeaderboardResponse : ServerResponse
{
    public LeaderboardData[] data;
}
