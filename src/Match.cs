public class Match
{
    public enum State
    {
        NotStarted,
        Started,
        Finished
    }

    /// <summary>
    /// Names the group mode of a match without teams.
    /// </summary>
    public static class GroupMode
    {
        public const GameLauncher.GroupMode None = GameLauncher.GroupMode.NoGroup;
    }

    public ulong id;
    public State state;
    public int require_player;
    /// <summary>
    /// The board's seats, 4 or 6.
    /// </summary>
    public int player;
    /// <summary>
    /// "classic" or "modern".
    /// </summary>
    public string type;
    public long starttime;
    public GameLauncher.GroupMode group_mode;
}
