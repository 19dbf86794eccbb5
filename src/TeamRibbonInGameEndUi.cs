using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A team's ribbon above its members' rows in the results.
/// </summary>
public class TeamRibbonInGameEndUi : MonoBehaviour
{
    public Image Ribbon;
    public RTLTextMeshPro TitleText;

    public void SetData(Color color, string title)
    {
        Ribbon.color = color;
        TitleText.text = title;
    }
}
