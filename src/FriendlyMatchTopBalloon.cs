using RTLTMPro;
using UnityEngine;

/// <summary>
/// The balloon over the clan chat while the user waits in a friendly match: how many have joined.
/// </summary>
public class FriendlyMatchTopBalloon : MonoBehaviour
{
    public RTLTextMeshPro PlayersLabel;

    public void Show(GetFriendlyMatchData data)
    {
        PlayersLabel.text = string.Format(Localization.Get("FriendlyMatchPlayers"),
            data.matchInfo.Usermatch.Length, data.matchInfo.Match.require_player);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
