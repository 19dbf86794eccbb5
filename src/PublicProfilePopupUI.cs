/*
 * Shows another player's public profile: ShowPopup opens the popup with its panel hidden, requests
 * the profile from the server, and SetUi fills name, level, trophies, last login, match in
 * progress, clan and game statistics before revealing the panel. While enabled it listens to
 * FriendController and UserController; user data hides the report button on the client's own
 * profile. Buttons let the player report the name or send a friend request after a yes/no
 * confirmation.
 */
using ZenvoTor.UnityUI.UITweene;
using RTLTMPro;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static ServerConnectData;

public class PublicProfilePopupUI : PopupUI, IView<User>, IView<FriendEntity[]>
{
    public GameObject Panel;
    public RTLTextMeshPro TitleText;
    public RTLTextMeshPro UserNameText;
    public RTLTextMeshPro UserLevelText;
    public RTLTextMeshPro UserTrophyText;
    public RTLTextMeshPro LastLoginText;
    public Button GameDetailButton;
    public ProfileIconUi ProfileIconUi;
    public ClanRecordUi ClanRecordUi;
    public RTLTextMeshPro TeamTotalGames;
    public RTLTextMeshPro TeamTotalWins;
    public RTLTextMeshPro SingleTotalGames;
    public RTLTextMeshPro SingleTotalWins;
    public ClanInfoPopupUi clanInfoPopupRefrence;
    public GameObject ReportNameButton, RequestFriendButton;
    private string _userName;
    private ulong _userId;
    private User _clientData;
    /// <summary>
    /// _userId is set before the request so SetUi and the button handlers refer to the profile
    /// being loaded.
    /// </summary>
    public void ShowPopup(ulong userId)
    {

        _userId = userId;
        Panel.SetActive(false);
        ShowPopup();

        new GetPublicProfileRequest(userId).SendRequest().Done(SetUi);
    }

    /// <summary>
    /// Listening only while enabled keeps the controllers from calling a popup that is closed.
    /// </summary>
    private void OnEnable()
    {
        FriendController.Instance.AddViewListener(this);
        UserController.Instance.AddViewListener(this);
    }

    private void OnDisable()
    {
        FriendController.Instance.RemoveViewListener(this);
        UserController.Instance.RemoveViewListener(this);
    }

    /// <summary>
    /// The response can arrive after the popup was destroyed, in which case Unity's null check ends
    /// here.
    /// </summary>
    private void SetUi(GetPublicProfileResponse profileData)
    {
        if (this == null)
            return;

        if (profileData.Successful)
        {
            _userName = profileData.data.userInfo.name;

            TitleText.text = profileData.data.userInfo.name.ToString();

            UserNameText.text = profileData.data.userInfo.name.ToString();

            UserNameText.fontMaterial = VipManager.isVip(profileData.data.userInfo.vip) ? VipManager.Instance.GoldenTextMaterial : VipManager.Instance.DefaultTextMaterial;

            UserLevelText.text = PlayerLevelCalculator.GetCurrentLevel(profileData.data.userInfo.xp).ToString();

            UserTrophyText.text = profileData.data.userInfo.totaltrophy.ToString();

            // Last login is shown as time elapsed, server time minus the converted login
            // timestamp.
            DateTime last_login_time = ServerTimeAgent.UnixTimeStampToDateTime(profileData.data.userInfo.lastlogindate);
            LastLoginText.text = ClanChatBallon.GetPrettyDate(ServerTimeAgent.Instance.ServerTime - last_login_time);

            // Clearing listeners first keeps earlier profiles' tooltip handlers from piling up on
            // the button.
            GameDetailButton.onClick.RemoveAllListeners();

            // A running match replaces the last-login text and shows the details button.
            if (profileData.data.matchInfo != null)
            {
                LastLoginText.text = Localization.Get("Game_In_Progress");
                GameDetailButton.gameObject.SetActive(true);
                DateTime startTime = ServerTimeAgent.UnixTimeStampToDateTime(profileData.data.matchInfo.Match.starttime);
                // Finds this profile's own entry among the match players; when none matches, the
                // button is shown without a handler.
                Usermatch user = profileData.data.matchInfo.Usermatch.FirstOrDefault(q => q.user_id == _userId);
                string tableType = "";
                if (user != null)
                {
                    // Table types not listed leave the tooltip's table text empty.
                    switch (user.table_type)
                    {
                        case TableType.Beginner:
                            tableType = Localization.Get("Beginners_Table");
                            break;
                        case TableType.Intermediate:
                            tableType = Localization.Get("Pros_Table");
                            break;
                        case TableType.Professional:
                            tableType = Localization.Get("Masters_Table");
                            break;
                        case TableType.Friendly:
                            tableType = Localization.Get("Friendly_Match");
                            break;
                    }



                    // The tooltip shows the start time in 12-hour "hh:mm" form, the localized
                    // group mode and the table name.
                    GameDetailButton.onClick.AddListener(() =>
                        MessageBox.ShowTooltip(string.Format(Localization.Get("Game_In_Progress_Message"), startTime.ToString("hh:mm"),
                            Localization.Get(profileData.data.matchInfo.Match.group_mode.ToString()), tableType)));
                }
            }
            else
            {
                GameDetailButton.gameObject.SetActive(false);
            }

            ProfileIconUi.SetData(profileData.data.userInfo.ring, profileData.data.userInfo.symbol,
                profileData.data.userInfo.colour6);

            // The clan row appears only when the player has a clan.
            ClanRecordUi.gameObject.SetActive(profileData.data.clanInfo != null);
            if (profileData.data.clanInfo != null)
            {
                ClanRecordUi.SetData(profileData.data.clanInfo.Clan, clanInfoPopupRefrence);
            }

            // TwoVsTwo statistics fill the team fields and NoGroup statistics fill the
            // single-player fields.
            TeamTotalGames.text = profileData.data.matchStatus.TwoVsTwo.all.ToString();
            TeamTotalWins.text = profileData.data.matchStatus.TwoVsTwo.win.ToString();

            SingleTotalGames.text = profileData.data.matchStatus.NoGroup.all.ToString();
            SingleTotalWins.text = profileData.data.matchStatus.NoGroup.win.ToString();

            Panel.SetActive(true);
        }
        else
        {
            // A failed request closes the popup instead of leaving the hidden panel open.
            HidePopup();
        }
    }

    /// <summary>
    /// The name is wrapped in bold tags and quotes inside the localized confirmation text.
    /// </summary>
    public void Pressed_ReportName()
    {
        MessageBox
            .Show(string.Format(Localization.Get("Report_Confirm"), "<b>\"" + _userName + "\"</b>"),
                Localization.Get("Report_Title"), MessageBoxType.YesNo).OnResult +=
            button =>
            {
                if (button == MessageBoxButtonType.Yes)
                {
                    // The report is sent only on Yes; the confirmation tooltip shows right away,
                    // without waiting for the request.
                    new SubmitReportRequest(new Report(ReportType.name, _userName, _userId, 0)).SendRequest();
                    MessageBox.ShowTooltip(Localization.Get("Report_Sent"));
                }
            };
    }

    public void Pressed_FriendRequest()
    {
        // OnResult is assigned here, replacing any handler already on that message box, while the
        // report dialog adds to it.
        MessageBox
            .Show(Localization.Get("Friend_Request_Message"),
            Localization.Get("Friend_Request"), MessageBoxType.YesNo).OnResult =
                   button =>
                   {
                       if (button == MessageBoxButtonType.Yes)
                           FriendController.Instance.SendFriendRequest(_userId);
                   };
    }

    /// <summary>
    /// Compares the viewed id with the client's own id, so players cannot report themselves; the
    /// friend request button is hidden in every case.
    /// </summary>
    public void OnDataChanged(User data)
    {
        _clientData = data;
        ReportNameButton.SetActive(!(_userId == data.id));
        RequestFriendButton.SetActive(false);
    }

    /// <summary>
    /// Friend list changes are ignored by this popup.
    /// </summary>
    public void OnDataChanged(FriendEntity[] data)
    {
    }

    public void OnFailedGetInitData()
    {
    }
}
