using UnityEngine.UI;

/// <summary>
/// Popup that sets up a friendly match for the clan: classic or modern, 4 or 6 seats, teams of two
/// or each for himself, and whether two players are enough to start.
/// </summary>
public class CreateNewFriendlyClanUi : PopupUI
{
    public Toggle ModernToggle;
    public Toggle SixPlayersToggle;
    public Toggle TeamToggle;
    public Toggle TwoPlayersToggle;
    public LoadingButtonView CreateButtonLoading;

    public void Pressed_CreateButton()
    {
        int player = SixPlayersToggle.isOn ? 6 : 4;
        var groupMode = !TeamToggle.isOn ? GameLauncher.GroupMode.NoGroup :
            player == 4 ? GameLauncher.GroupMode.TwoVsTwo : GameLauncher.GroupMode.TwoVsTwoVsTwo;
        int requirePlayer = TwoPlayersToggle.isOn && !TeamToggle.isOn ? 2 : player;
        new CreateFriendlyMatchRequest(player, ModernToggle.isOn ? "modern" : "classic", groupMode, requirePlayer)
            .SendRequest().Done(resp =>
            {
                CreateButtonLoading.HideLoading();
                if (resp.Successful)
                {
                    HidePopup();
                }
            });
    }
}
