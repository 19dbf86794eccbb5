/// <summary>
/// Leaderboard time ranges: overall, weekly and daily.
/// </summary>
public enum LeaderBoardType
{
    Overall,
    Weekly,
    Daily
}
