/// <summary>
/// The server's answer to PastWinnersRequest, with the winners in data.
/// </summary>
public class PastWinnersResponse : ServerResponse
{
    public PastWinnersData data;
}
