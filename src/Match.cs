public class Match
{
    public long starttime;
    public GameLauncher.GroupMode group_mode;
}
