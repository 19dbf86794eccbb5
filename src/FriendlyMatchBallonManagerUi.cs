using RTLTMPro;
using UnityEngine;

/// <summary>
/// The count of friendly matches waiting for players, shown on the clan tab while there are any.
/// </summary>
public class FriendlyMatchBallonManagerUi : MonoBehaviour
{
    public GameObject Ballon;
    public RTLTextMeshPro CountLabel;

    public void UpdateBallon(int count)
    {
        Ballon.SetActive(count > 0);
        CountLabel.text = count.ToString();
    }
}
