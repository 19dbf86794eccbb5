/// <summary>
/// Posts period=&lt;period&gt; to Leaderboards/pastWinners and returns the base class's promise;
/// the period is appended exactly as given.
/// </summary>
public class PastWinnersRequest : BaseRequest<PastWinnersResponse>
{
    public const string URL = "Leaderboards/pastWinners";

    private string period;

    public PastWinnersRequest(string period)
    {
        this.period = period;
    }

    public override ResponsePromise<PastWinnersResponse> SendRequest()
    {
        SubmitRequest(URL, "period=" + period);
        return Promise;
    }
}
