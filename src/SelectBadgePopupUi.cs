using System;
using UnityEngine;

/// <summary>
/// Popup of the clan badges; the picked badge goes to the caller and the popup closes.
/// </summary>
public class SelectBadgePopupUi : PopupUI
{
    public Sprite[] Badges;

    private Action<Sprite> onSelected;

    public void ShowPopup(Action<Sprite> onSelected)
    {
        this.onSelected = onSelected;
        ShowPopup();
    }

    public void Pressed_Badge(int index)
    {
        onSelected(Badges[index]);
        HidePopup();
    }
}
