/// <summary>
/// Asks the server to text a verification code to this phone number.
/// </summary>
public class SendVerificationCodeRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Users/sendVerificationCode";

    private readonly string phone;

    public SendVerificationCodeRequest(string phone)
    {
        this.phone = phone;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        SubmitRequest(URL, "phone=" + phone);
        return Promise;
    }
}
