using System;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using ZenvoTor.Advertisment;

/// <summary>
/// Unlocks an item by videos: shows the videos watched of those needed; the watch button plays a
/// rewarded video and a completed one confirms. When no more videos may be watched today, the
/// button is off and a message tells so.
/// </summary>
public class CustomItemExtraMenuPopupUi : PopupUI
{
    public RTLTextMeshPro ProgressText;
    public RTLTextMeshPro NoMoreVideosText;
    public Button WatchButton;

    private Action _onConfirm;
    private Action _onCancel;

    public void ShowPopup(VideoShopItem item, Action onConfirm, Action onCancel, bool canWatchMore)
    {
        _onConfirm = onConfirm;
        _onCancel = onCancel;
        SetUi(item, canWatchMore);
        if (!gameObject.activeSelf)
        {
            base.ShowPopup();
        }
    }

    /// <summary>
    /// Once the item has all its videos the popup closes.
    /// </summary>
    public void SetUiWithAnimation(VideoShopItem item, bool canWatchMore)
    {
        SetUi(item, canWatchMore);
        if (item.CurrentVideoSeen >= item.TotalVideoNeeded)
        {
            HidePopup();
        }
    }

    private void SetUi(VideoShopItem item, bool canWatchMore)
    {
        ProgressText.text = item.CurrentVideoSeen + " / " + item.TotalVideoNeeded;
        WatchButton.interactable = canWatchMore;
        NoMoreVideosText.text = Localization.Get("No_More_Videos_Today");
        NoMoreVideosText.gameObject.SetActive(!canWatchMore);
    }

    public void Pressed_WatchButton()
    {
        WatchButton.interactable = false;
        VideoAdController.ShowVideoAdSkippable((result, log) =>
        {
            WatchButton.interactable = true;
            if (result == VideoAdResult.Completed)
            {
                _onConfirm();
            }
        });
    }

    public void Pressed_CancelButton()
    {
        HidePopup();
        _onCancel();
    }
}
