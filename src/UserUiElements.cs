using RTLTMPro;
using UnityEngine;

/// <summary>
/// One seat's place on the game screen: turn arrow, avatar, name, timer ring and lights.
/// </summary>
public class UserUiElements : MonoBehaviour
{
    public UserArrowUi Arrow;
    public ProfileIconUi PlayerOnlineIcon;
    public RTLTextMeshPro NameText;
    public InGameTimerColorController Timer;
    public IngamePlayerLightsColorController Lights;
}
