using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat of a friendly match entry.
/// </summary>
public class FriendlyPlayerRecordUi : MonoBehaviour
{
    public RTLTextMeshPro UserName;
    public ProfileIconUi UserProfile;
    public Image[] Crown;
    public Image disconnectedIcon;
    public Image resignIcon;
    public Image Glow;
}
