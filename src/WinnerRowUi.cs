/*
 * Fills one row of the end-of-game results: rank, name, a colour icon, profile icon, penalty and
 * resign marks, and coins and trophies where they apply. The first SetData shows coin and trophy
 * values and the second hides both. The third shows only rank, name and colour icon, with the
 * profile icon hidden. ChooseColorIconFromColor maps a player colour to the sprite at the same
 * index in ColorIcons. The send-friend-request button hands the stored player id and the row's
 * world y to the popup passed in.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

public class WinnerRowUi : MonoBehaviour
{
    private ulong _friendId;
    public RTLTextMeshPro RankText;
    public RTLTextMeshPro WinnerNameText;
    public RTLTextMeshPro CoinValueText;
    public RTLTextMeshPro TrophyValueText;
    public GameObject TrophyIcon;
    public GameObject CoinIcon;
    public Image playerColorIcon;
    public GameObject SendFriendRequestButton;
    public GameObject PlayerSelectedBackground;
    public Sprite[] ColorIcons;
    private FriendRequestPopupUi _friendRequestPopup;
    public ProfileIconUi profileIcon;
    public GameObject PenaltyIcon;
    public GameObject ResignIcon;

    public void SetData(FriendEntity friendEntity, Color color, string ring, string symbol, ulong clientId, FriendEntity[] friendList, int rank, int coin, int trophy, bool hasPenalty, bool hasResigned, FriendRequestPopupUi friendRequestPopup) {
        _friendRequestPopup = friendRequestPopup;
        RankText.text = rank.ToString();
        CoinValueText.text = coin.ToString();
        TrophyValueText.text = trophy.ToString();

        _friendId = friendEntity.id;
        WinnerNameText.text = friendEntity.name;
        playerColorIcon.sprite = ChooseColorIconFromColor(color);
        profileIcon.SetData(ring, symbol, color);
        PenaltyIcon.SetActive(hasPenalty);
        ResignIcon.SetActive(hasResigned);
        // Highlights the row when it belongs to the client.
        PlayerSelectedBackground.SetActive(clientId==_friendId);
    }
    
    public void SetData(FriendEntity friendEntity, Color color, string ring, string symbol, ulong clientId, FriendEntity[] friendList, int rank, bool hasPenalty, bool hasResigned, FriendRequestPopupUi friendRequestPopup) {
        _friendRequestPopup = friendRequestPopup;
        
        RankText.text = rank.ToString();
        
        // No coin or trophy change is shown in this case, so both icons and values are hidden and
        // the values are reset to 0.
        TrophyIcon.SetActive(false);
        CoinIcon.SetActive(false);
        CoinValueText.text = "0";
        CoinValueText.gameObject.SetActive(false);
        TrophyValueText.text = "0";
        TrophyValueText.gameObject.SetActive(false);
        
        _friendId = friendEntity.id;
        WinnerNameText.text = friendEntity.name;
        playerColorIcon.sprite = ChooseColorIconFromColor(color);
        profileIcon.SetData(ring, symbol, color);
        PenaltyIcon.SetActive(hasPenalty);
        ResignIcon.SetActive(hasResigned);
        PlayerSelectedBackground.SetActive(clientId==_friendId);
    }
    
    public void SetData(string name, Color color, int rank) {
        // Used without a profile, so the profile icon is turned off, along with every reward
        // display.
        profileIcon.gameObject.SetActive(false);
        TrophyIcon.SetActive(false);
        CoinIcon.SetActive(false);
        
        RankText.text = rank.ToString();
        
        CoinValueText.text = "0";
        CoinValueText.gameObject.SetActive(false);
        TrophyValueText.text = "0";
        TrophyValueText.gameObject.SetActive(false);
        
        WinnerNameText.text = name;
        playerColorIcon.sprite = ChooseColorIconFromColor(color);
    }

    public void Pressed_SendFriendRequest() {
        _friendRequestPopup.ShowPopup(_friendId, transform.position.y);
        // Hides the button after one press.
        SendFriendRequestButton.SetActive(false);
    }

    /// <summary>
    /// Compares exact colour values against Board.Colors6Players. A colour not found there falls
    /// back to index 0, the same as a match at index 0.
    /// </summary>
    private Sprite ChooseColorIconFromColor(Color color) {
        int colorIndex = 0;
        for (int i = 0; i < Board.Colors6Players.Length; i++) {
            if (color == Board.Colors6Players[i]) {
                colorIndex = i;
                break;
            }
        }

        // ColorIcons needs a sprite at the index found, e.g. a match at Colors6Players[4] needs
        // ColorIcons[4].
        return ColorIcons[colorIndex];
    }
}
