/*
 * Fills one row of the clan leaderboard with a clan's rank, name, trophies, badge and medal
 * background, and opens that clan's info popup when the row is pressed. Both SetData overloads do
 * the same work, one from separate values and one from a ClanLeaderboardData record. Each must run
 * before Pressed_OnClanRecord, since that call uses the popup and id they store. SetPosition
 * places the row vertically inside a scrolling list.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class LeaderboardClanRecordUi : MonoBehaviour, IDynamicScrollItem
{
    public GameObject LitRecordBackground;
    public Image bg;
    public Image ClanBadge;
    public RTLTextMeshPro ClanRank;
    public RTLTextMeshPro ClanName;
    public RTLTextMeshPro ClanTrophy;

    public SpriteAtlas badgesAtlas;

    public Sprite[] UserMedals;
    public Sprite defaultSprite;

    private ClanInfoPopupUi _clanInfoPopup;
    private ulong _clanId;
    
    /// <summary>
    /// SetPosition moves this transform, keeping x at 0 and using pos as y.
    /// </summary>
    [HideInInspector] public RectTransform _rectTransform;

    public void SetData(ulong id, string name, int trophy, string badge, int rank, ulong? clientClanId, ClanInfoPopupUi popupRefrence) {
        _clanInfoPopup = popupRefrence;
        
        _clanId = id;

        ClanRank.text = rank.ToString();
        ClanName.text = name;
        ClanTrophy.text = trophy.ToString();

        // Ranks 1 to 3 pick the matching medal sprite at rank minus one, so rank 2 uses
        // UserMedals[1]. Any higher rank gets defaultSprite.
        if (rank <= 3) {
            bg.sprite = UserMedals[rank - 1];
        }
        else {
            bg.sprite = defaultSprite;
        }

        // An empty badge clears the sprite, so a reused row never shows another clan's badge.
        if (!string.IsNullOrEmpty(badge)) {
            ClanBadge.sprite = badgesAtlas.GetSprite(badge);
        }
        else {
            ClanBadge.sprite = null;
        }

        // Cleared first so a reused row loses the highlight unless this clan's id matches the
        // client's clan id.
        LitRecordBackground.SetActive(false);
        if (clientClanId != null && id == clientClanId) {
            LitRecordBackground.SetActive(true);
        }
    }

    public void SetData(ClanLeaderboardData _clanLeaderboardData, ClanInfoPopupUi popupRefrence) {
        _clanInfoPopup = popupRefrence;

        _clanId = _clanLeaderboardData.id;

        ClanRank.text = _clanLeaderboardData.rank.ToString();
        ClanName.text = _clanLeaderboardData.name;
        ClanTrophy.text = _clanLeaderboardData.trophy.ToString();

        if (_clanLeaderboardData.rank <= 3) {
            bg.sprite = UserMedals[_clanLeaderboardData.rank - 1];
        }
        else {
            bg.sprite = defaultSprite;
        }

        if (!string.IsNullOrEmpty(_clanLeaderboardData.badge)) {
            ClanBadge.sprite = badgesAtlas.GetSprite(_clanLeaderboardData.badge);
        }
        else {
            ClanBadge.sprite = null;
        }

        LitRecordBackground.SetActive(false);
        if (_clanLeaderboardData.clientClanId != null && _clanLeaderboardData.id == _clanLeaderboardData.clientClanId) {
            LitRecordBackground.SetActive(true);
        }
    }

    public void Pressed_OnClanRecord() {
        _clanInfoPopup.ShowPopup(_clanId);
    }

    public void SetPosition(int pos) {
        // x stays 0 and pos is the y offset, e.g. pos -120 puts the row 120 units below its
        // anchor.
        _rectTransform.anchoredPosition = new Vector2(0, pos);
    }
}
