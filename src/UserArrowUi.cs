using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arrow that points at the seat whose turn it is.
/// </summary>
public class UserArrowUi : MonoBehaviour
{
    public Image Arrow;
}
