public class MatchInfo
{
    public Match Match;
    public Usermatch[] Usermatch;
}
