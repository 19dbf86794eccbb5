using RTLTMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// A clan's row (name and badge); a tap opens the clan's info.
/// </summary>
public class ClanRecordUi : MonoBehaviour
{
    public RTLTextMeshPro ClanName;
    public Image ClanBadge;
    public SpriteAtlas badgesAtlas;
    private ulong _clanId;
    private ClanInfoPopupUi _clanInfoPopup;

    public void SetData(Clan clan, ClanInfoPopupUi popupRefrence)
    {
        _clanId = clan.id;
        _clanInfoPopup = popupRefrence;
        ClanName.text = clan.name;
        ClanBadge.sprite = badgesAtlas.GetSprite(clan.badge);
    }

    public void Pressed_OnClanRecord()
    {
        _clanInfoPopup.ShowPopup(_clanId);
    }
}
