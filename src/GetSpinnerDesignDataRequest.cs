/// <summary>
/// Asks for the spinner's design data, and no parameters are sent.
/// </summary>
public class GetSpinnerDesignDataRequest : BaseRequest<GetSpinnerDesignDataResponse>
{
    public const string URL = "Spinners/designData";

    public override ResponsePromise<GetSpinnerDesignDataResponse> SendRequest()
    {
        SubmitRequest(URL);
        return Promise;
    }
}
