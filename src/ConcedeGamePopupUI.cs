using System;
using RTLTMPro;

/// <summary>
/// Asks whether the player really leaves the game; Yes runs the action it was shown with.
/// </summary>
public class ConcedeGamePopupUI : PopupUI
{
    public RTLTextMeshPro TitleText;
    public RTLTextMeshPro MessageText;

    private Action yesAction;

    /// <summary>
    /// Online, Yes resigns the source player from the match.
    /// </summary>
    public void ShowPopup(NetworkPlayer source, Action resign, string message, string title)
    {
        ShowPopup(resign, message, title);
    }

    public void ShowPopup(Action onYes, string message, string title)
    {
        yesAction = onYes;
        TitleText.text = title;
        MessageText.text = message;
        ShowPopup();
    }

    public void Pressed_YesButton()
    {
        HidePopup();
        yesAction();
    }

    public void Pressed_NoButton()
    {
        HidePopup();
    }
}
