/// <summary>
/// One row of the clan leaderboard as the server sends it.
/// </summary>
public class ClanLeaderboardData
{
    public ulong id;
    public int rank;
    public string name;
    public int trophy;
    public string badge;
    public ulong? clientClanId;
}
