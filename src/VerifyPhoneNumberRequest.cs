/// <summary>
/// Confirms the code the server texted to the phone; on success the number is the user's.
/// </summary>
public class VerifyPhoneNumberRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Users/verifyPhoneNumber";

    private readonly string phone;
    private readonly string code;

    public VerifyPhoneNumberRequest(string phone, string code)
    {
        this.phone = phone;
        this.code = code;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "phone=" + phone + "&code=" + code);
        return Promise;
    }
}
