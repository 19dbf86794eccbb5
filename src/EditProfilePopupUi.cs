using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Asks for the player's name and sends it; once the server keeps it, the user is loaded again and
/// the popup's callback runs. A forced popup cannot be closed without a name.
/// </summary>
public class EditProfilePopupUi : PopupUI
{
    public TMP_InputField NameInput;
    public Button CloseButton;

    private Action _onDone;

    public void ShowPopup(bool forced, Action onDone)
    {
        _onDone = onDone;
        CloseButton.gameObject.SetActive(!forced);
        base.ShowPopup();
    }

    public void Pressed_ConfirmButton()
    {
        new UpdateUserProfileRequest(NameInput.text).SendRequest().Done(resp =>
        {
            if (!resp.Successful)
            {
                return;
            }
            UserController.Instance.LoadData().Done((success, user) =>
            {
                HidePopup();
                if (_onDone != null)
                {
                    _onDone();
                }
            });
        });
    }
}
