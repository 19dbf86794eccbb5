/// <summary>
/// The clan's friendly matches, one entry for each match.
/// </summary>
public class GetClanFriendlyMatchesListResponse : ServerResponse
{
    public GetFriendlyMatchData[] data;
}
