using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The backgrounds of the main menu's tab buttons, one a tab in page order.
/// </summary>
public class HomeSelectedButtonBG : MonoBehaviour
{
    public Image[] images;
}
