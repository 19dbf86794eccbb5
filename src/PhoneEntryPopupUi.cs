/*
 * Collects a phone number, asks the server to send a verification code, and when the request
 * completes it swaps this popup for the verification popup, passing the number on.
 */
using TMPro;
using UnityEngine;

public class PhoneEntryPopupUi : PopupUI
{
    public VerifyPhonePopupUi verifyPhonePopupUi;
    public LoadingButtonView registerLoadingButton;
    public TMP_InputField phoneInputField;

    public void Pressed_SendPhoneNumber()
    {
        if (isValidPhoneNumber(phoneInputField.text))
        {
            // The callback reads the input field again when the response arrives, so the number
            // forwarded is whatever the field holds at that moment.
            new SendVerificationCodeRequest(phoneInputField.text).SendRequest().Done(resp =>
            {
                registerLoadingButton.HideLoading(false);

                HidePopup();
                verifyPhonePopupUi.ShowPopup(phoneInputField.text);
            });
        }
    }

    private bool isValidPhoneNumber(string text)
    {
        return true;
    }
}
