/*
 * Shows the end-of-game result for a player who finished: their rank image, title, and the XP,
 * coin and trophy changes, and it raises a win or lose callback so other code can react.
 */
using System;
using RTLTMPro;
using UnityEngine;

public class PlayerFinishPopupUi : PopupUI
{
    public RTLTextMeshPro TitleText;

    public RTLTextMeshPro CoinText;

    public RTLTextMeshPro TrophyText;

    public RTLTextMeshPro XpText;

    public GameObject[] DicesImages;

    public GameObject Header;

    public GameObject Ribbon;

    public GameObject PenaltyText;

    public Action OnPlayerFinishWinPopupShow;

    public Action OnPlayerFinishLosePopupShow;

    public void ShowPopup(int rank, int teamCount, int xp, int coin, int trophy)
    {
        // Only the top finishers get the popup: with teamCount 4, ranks 1 and 2 pass and rank 3
        // returns here without showing anything.
        if (rank > teamCount - 2)
            return;

        // A negative trophy change counts as a penalty: header, ribbon and title are hidden and
        // the penalty text is shown instead.
        Header.SetActive(trophy >= 0);
        Ribbon.SetActive(trophy >= 0);
        PenaltyText.SetActive(trophy < 0);

        TitleText.gameObject.SetActive(trophy >= 0);

        ShowPopup();

        // Rank 1 uses DicesImages[0] and rank 2 uses DicesImages[1], and both count as a win; any
        // other rank that gets this far uses DicesImages[2] and counts as a loss.
        if (rank == 1)
        {
            DicesImages[0].SetActive(true);
            OnPlayerFinishWinPopupShow?.Invoke();
        }
        else if (rank == 2)
        {
            DicesImages[1].SetActive(true);
            OnPlayerFinishWinPopupShow?.Invoke();
        }
        else
        {
            DicesImages[2].SetActive(true);
            OnPlayerFinishLosePopupShow?.Invoke();
        }

        // The title key is built from the rank, e.g. rank 2 reads "Game_End_Text_Rank_2".
        TitleText.text = Localization.Get("Game_End_Text_Rank_" + rank, true);
        XpText.text = xp.ToString();
        CoinText.text = coin.ToString();
        // Positive changes get an explicit plus sign, so 5 shows "+5", while 0 shows "0" and -3
        // shows "-3".
        if (trophy > 0)
            TrophyText.text = "+" + (trophy).ToString();
        else
            TrophyText.text = (trophy).ToString();
    }

    public void Pressed_ContinueWatching()
    {
        HidePopup();
    }

    public void Pressend_BackToMenu()
    {
        new DataCarrier().LoadScene("MainMenu");
    }
}
