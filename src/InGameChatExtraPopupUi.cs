/*
 * Shows a small popup beside the chat popup's extra button for blocking or unblocking, befriending
 * or reporting the chat's receiver. ShowPopup stores the receiver's id, name and chat text, and
 * the button handlers read them. While enabled it listens to BlockedUserController. Each
 * OnDataChanged caches the blocked list and switches the block icon, so the icon and the block
 * button's choice both depend on whether the receiver's id is in that list.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// the chat extra popup hat where you can block and report player in ingame chat
/// </summary>
public class InGameChatExtraPopupUi : PopupUI, IView<BlockedUser[]>
{
    BlockedUser[] _blockedUsersData;
    
    public RectTransform bg;
    public GameObject BlockIconGameobject;
    public GameObject NoBlockIconGameobject;

    string _reciverChats;
    string _reciverName;
    ulong _reciverId;

    public void ShowPopup(RectTransform buttonRect, ulong reciverId, string reciverName, string reciverChats)
    {
        _reciverChats = reciverChats;
        _reciverName = reciverName;
        _reciverId = reciverId;
        ShowPopup();
        // Moves the background onto the button's world position on all three axes. This runs after
        // the popup has been shown.
        bg.position = new Vector3(buttonRect.position.x, buttonRect.position.y, buttonRect.position.z);
    }

    public void Pressed_BlockButton()
    {
        bool userWasBlocked = false;
        if (_blockedUsersData != null)
        {
            // Until a blocked list has arrived, the receiver counts as not blocked, so pressing
            // the button blocks them.
            userWasBlocked = _blockedUsersData.Any(q => q.blocked_user_id == _reciverId);
        }
        //because only unblocked user can be blocked, and also for tooltip i added the exact opposite condition
        if (userWasBlocked)
        {
            BlockedUserController.Instance.DeleteBlockUser(_reciverId);
        }
        else
        {
            BlockedUserController.Instance.BlockUser( _reciverId);
            MessageBox.ShowTooltip(Localization.Get("Block_User_Message", true), null, 3f);
        }
        // The popup hides after either branch. The block icon changes only when OnDataChanged
        // delivers a new list.
        HidePopup();
    }
    
    public void Pressed_FriendRequest()
    {
        MessageBox.Show(Localization.Get("Friend_Request_Message", true),
            Localization.Get("Friend_Request", true),
            MessageBoxType.YesNo).OnResult = button =>
        {
            if (button == MessageBoxButtonType.Yes)
            {
                // The request goes out only on Yes. This popup stays open meanwhile, unlike with
                // the block and report handlers.
                FriendController.Instance.SendFriendRequest(_reciverId);
            }
        };
    }
    
    public void Pressed_ReportPlayerInGameChat()
    {
        MessageBox.Show(string.Format(Localization.Get("Report_Confirm", true), "<b>\"" + _reciverName + "\"</b>"),
            Localization.Get("Report_Title", true),
            MessageBoxType.YesNo).OnResult += button =>
        {
            if (button == MessageBoxButtonType.Yes)
            {
                new SubmitReportRequest(new Report(ReportType.inGameChat, _reciverChats, _reciverId, 0ul)).SendRequest();
                MessageBox.ShowTooltip(Localization.Get("Report_Sent", true), null, 3f);
            }
        };
        // The popup hides at once while the confirmation box stays up. Its callback reads the
        // receiver fields when the answer comes, not when the box opened.
        HidePopup();
    }

    void SetBlockIcon()
    {
        bool userWasBlocked = false;
        if (_blockedUsersData != null)
        {
            userWasBlocked = _blockedUsersData.Any(q => q.blocked_user_id == _reciverId);
        }
        BlockIconGameobject.SetActive(userWasBlocked);
        NoBlockIconGameobject.SetActive(!userWasBlocked);
    }
    
    void OnEnable()
    {
        BlockedUserController.Instance.AddViewListener(this);
    }
    void OnDisable()
    {
        BlockedUserController.Instance.RemoveViewListener(this);
    }
    
    /// <summary>
    /// Caching the list here feeds both the icon and Pressed_BlockButton's block-or-unblock choice.
    /// </summary>
    public void OnDataChanged(BlockedUser[] blockedUsersData)
    {
        _blockedUsersData = blockedUsersData;
        SetBlockIcon();
    }

    public void OnFailedGetInitData()
    {
    }
}
