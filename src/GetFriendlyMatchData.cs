/// <summary>
/// One friendly match of the clan's list. Two entries are the same match when their friendly match
/// ids are equal, whatever else changed.
/// </summary>
public class GetFriendlyMatchData
{
    public FriendlyMatch FriendlyMatch;
    public MatchInfo matchInfo;

    public override bool Equals(object obj)
    {
        return obj is GetFriendlyMatchData other && other.FriendlyMatch.id == FriendlyMatch.id;
    }

    public override int GetHashCode()
    {
        return FriendlyMatch.id.GetHashCode();
    }
}
