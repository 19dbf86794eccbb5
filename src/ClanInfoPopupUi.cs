/*
 * Opens the popup at once with its panel hidden, then fills it from a clan info request and
 * reveals the panel only after every field is set.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Shows one clan as the server has it: name, badge, description, trophies and members.
/// </summary>
public class ClanInfoPopupUi : PopupUI
{
    public GameObject Panel;
    public RTLTextMeshPro ClanName;
    public Image ClanBadge;
    public RTLTextMeshPro ClanDescription;
    public RTLTextMeshPro ClanTrophy;
    public RTLTextMeshPro ClanRequireTrophy;
    public RTLTextMeshPro ClanMemberCount;
    public SpriteAtlas badgesAtlas;

    public void ShowPopup(ulong clanId)
    {
        Panel.SetActive(false);
        ShowPopup();

        new GetClanInfoRequest(clanId).SendRequest().Done(resp =>
        {
            // The popup may be destroyed before the reply comes; Unity's overloaded null check
            // then keeps the callback off destroyed components.
            if (this == null)
            {
                return;
            }
            if (!resp.Successful)
            {
                // A failed request closes the popup; the base request has already shown any server
                // refusal message.
                HidePopup();
                return;
            }
            ClanName.text = resp.data.Clan.name;
            ClanBadge.sprite = badgesAtlas.GetSprite(resp.data.Clan.badge);
            ClanDescription.text = resp.data.Clan.description;
            ClanTrophy.text = resp.data.trophy.ToString();
            ClanRequireTrophy.text = resp.data.Clan.require_trophy.ToString();
            ClanMemberCount.text = resp.data.members.Length.ToString();
            Panel.SetActive(true);
        });
    }
}
