/*
 * One row of a leaderboard list: it fills rank, name, trophies, icon and background from either
 * separate values or a LeaderboardData object, highlights the row belonging to the local client,
 * and opens that player's public profile when pressed. The two SetData overloads perform the same
 * steps. SetPosition lets the scrolling list place the row vertically.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ServerConnectData;
public class PlayerRecordUi : MonoBehaviour, IDynamicScrollItem
{
    public GameObject LitRecordBackground;
    public ProfileIconUi UserIcon;
    public RTLTextMeshPro UserRank;
    public RTLTextMeshPro UserName;
    public RTLTextMeshPro UserTrophy;
    public Sprite[] UserBgs;
    public Sprite bgDefult;
    public Image BgImage;
    /// <summary>
    /// Kept so a press on the row can open the profile for this player.
    /// </summary>
    private ulong _id;
    private PublicProfilePopupUI _publicProfile;
    public RectTransform _rectTransform;
    /// <summary>
    /// Ranks 1 to 3 take UserBgs[0] to UserBgs[2]; every higher rank uses the default background.
    /// Name text gets the golden material when the vip value qualifies.
    /// </summary>
    public void SetData(ulong id, string name, int trophy, string ring, string symbol, int color, int rank, long vip, ulong? clientId, PublicProfilePopupUI popupRefrence)
    {
        _id = id;
        _publicProfile = popupRefrence;
        UserRank.text = rank.ToString();
        UserName.text = name;
        UserTrophy.text = trophy.ToString();
        if (rank <= 3)
        {
            BgImage.sprite = UserBgs[rank - 1];
        }
        else
        {
            BgImage.sprite = bgDefult;
        }
        UserIcon.SetData(ring, symbol, color);
        // When clientId is null the highlight is left as it was; otherwise it is lit only when
        // this row's id equals the client's id.
        if (clientId != null)
        {
            LitRecordBackground.SetActive(id == clientId);
        }

        UserName.fontMaterial = VipManager.isVip(vip) ? VipManager.Instance.GoldenTextMaterial : VipManager.Instance.DefaultTextMaterial;
    }

    /// <summary>
    /// Same steps as the other overload, with every value read from leaderboardData.
    /// </summary>
    public void SetData(LeaderboardData leaderboardData, PublicProfilePopupUI popupRefrence)
    {
        _id = leaderboardData.id;
        _publicProfile = popupRefrence;
        UserRank.text = leaderboardData.rank.ToString();
        UserName.text = leaderboardData.name;
        UserTrophy.text = leaderboardData.trophy.ToString();
        if (leaderboardData.rank <= 3)
        {
            BgImage.sprite = UserBgs[leaderboardData.rank - 1];
        }
        else
        {
            BgImage.sprite = bgDefult;
        }
        UserIcon.SetData(leaderboardData.ring, leaderboardData.symbol, leaderboardData.color);
        if (leaderboardData.clientId != null)
        {
            LitRecordBackground.SetActive(leaderboardData.id == leaderboardData.clientId);
        }

        UserName.fontMaterial = VipManager.isVip(leaderboardData.vip) ? VipManager.Instance.GoldenTextMaterial : VipManager.Instance.DefaultTextMaterial;
    }

    /// <summary>
    /// Does nothing when no profile popup was handed in through SetData.
    /// </summary>
    public void Pressed_OnPlayerRecord()
    {
        if (_publicProfile == null)
            return;

        _publicProfile.ShowPopup(_id);
    }

    /// <summary>
    /// Places the row at x 0 and y pos within its parent, e.g. pos -120 puts it 120 units below the
    /// anchor.
    /// </summary>
    public void SetPosition(int pos)
    {
        _rectTransform.anchoredPosition = new Vector2(0f, pos);
    }
}
/// <summary>
/// Plain data for one leaderboard entry; clientId is the local client's id, or null when none is
/// given, and is used only to decide the row highlight.
/// </summary>
public class LeaderboardData
{
    public ulong id;
    public string name;
    public int trophy;
    public string ring;
    public string symbol;
    public int color;
    public int rank;
    public ulong? clientId;
    public long vip;
}
