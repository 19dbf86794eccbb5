using UnityEngine;

/// <summary>
/// Opens beside a results row to offer a friend request to that row's player.
/// </summary>
public class FriendRequestPopupUi : PopupUI
{
    private ulong _userId;

    public void ShowPopup(ulong userId, float y)
    {
        _userId = userId;
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
        ShowPopup();
    }

    public void Pressed_SendRequest()
    {
        FriendController.Instance.SendFriendRequest(_userId);
        HidePopup();
    }
}
