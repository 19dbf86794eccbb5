using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat's place on the game screen: turn arrow, avatar, name, timer ring, lights and the
/// chat bubble that opens the chat to this seat.
/// </summary>
public class UserUiElements : MonoBehaviour
{
    public UserArrowUi Arrow;
    public ProfileIconUi PlayerOnlineIcon;
    public RTLTextMeshPro NameText;
    public InGameTimerColorController Timer;
    public IngamePlayerLightsColorController Lights;
    public Button ChatButton;
}
