using TMPro;

/// <summary>
/// Takes the code texted to the phone and confirms it with the server; a confirmed number is
/// loaded into the user, a wrong code is told and the popup stays.
/// </summary>
public class VerifyPhonePopupUi : PopupUI
{
    public LoadingButtonView verifyLoadingButton;
    public TMP_InputField codeInputField;

    private string phone;

    public void ShowPopup(string phone)
    {
        this.phone = phone;
        codeInputField.text = "";
        ShowPopup();
    }

    public void Pressed_VerifyCode()
    {
        new VerifyPhoneNumberRequest(phone, codeInputField.text).SendRequest().Done(resp =>
        {
            verifyLoadingButton.HideLoading();
            if (resp.Successful)
            {
                UserController.Instance.LoadData();
                HidePopup();
            }
            else
            {
                MessageBox.ShowTooltip(Localization.Get("Wrong_Verification_Code"));
            }
        });
    }
}
