/// <summary>
/// A match and its players.
/// </summary>
public class MatchInfo
{
    public Match Match;
    public Usermatch[] Usermatch;
}
