using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Show notification for user has or doesn't have last-seen or new promotion item
/// </summary>
public class PromotionBallonManagerUi : MonoBehaviour, IView<UserPromotionViewBag>{
    public GameObject ShopNotif;
    public Toggle HomePageToggle;
    UserPromotionViewBag _data;
    private static bool applicationIsQuitting;

    private bool _promotionShowCache;
    private bool _promotionSetCache;

    private IEnumerator Start(){
        // Delay gives OnDataChanged time to supply _data before the first check.
        yield return new WaitForSeconds(1);
        if (HomePageToggle.isOn){
            OnHomeToggleChange(true);
        }
    }

    public void OnHomeToggleChange(bool isSelected){
        if (ShopNotif == null){
            return;
        }

        if (_data == null || !isSelected){
            ShopNotif.SetActive(false);
            _promotionShowCache = false;
            return;
        }

        // check if has promotion pack item
        if (_promotionShowCache){
            return;
        }

        UserHasPromotionDataManager.Instance.GetData(ShowPromotion);
    }

    public void OnShopToggleChange(bool isSelected){
        if (!isSelected || _promotionSetCache){
            return;
        }

        UserHasPromotionDataManager.Instance.GetData(promotionData =>{
            // Unity-null check: the callback can arrive after this view is destroyed.
            if (this == null){
                return;
            }

            if (promotionData != null){
                // Set last fetched seen pack
                UserPromotionsController.Instance.SetLastSeenPromotionPack(promotionData.storeid);
            }

            // Set even when no pack is found, so later shop opens skip the fetch.
            _promotionSetCache = true;
        });
    }

    /// <summary>
    /// Show notification when user has a promotion item not seen yet
    /// </summary>
    private void ShowPromotion(ShopItem promotionData){
        if (ShopNotif == null){
            return;
        }

        if (promotionData != null){
            // Badge shows only for a non-empty pack id that differs from the last one seen.
            ShopNotif.SetActive(!string.IsNullOrEmpty(promotionData.storeid) &&
                                promotionData.storeid != _data.userPromotion.Value.LastSeenPromotionPack);
        } else{
            ShopNotif.SetActive(false);
        }

        // Caches the result until the home tab is left; selecting home again while it is on
        // keeps the badge state without refetching.
        _promotionShowCache = true;
    }

    private void OnEnable(){
        UserPromotionsController.Instance.AddViewListener(this);
    }

    private void OnDisable(){
        UserPromotionsController.Instance.RemoveViewListener(this);
        if (!applicationIsQuitting){
            // Skipped while quitting, since the manager's Instance may already be gone.
            UserHasPromotionDataManager.Instance.RemoveListener(ShowPromotion);
        }
    }

    [RuntimeInitializeOnLoadMethod]
    static void RunOnStart(){
        Application.quitting += () => { applicationIsQuitting = true; };
    }

    #region IView

    public void OnDataChanged(UserPromotionViewBag data){
        _data = data;

        // promotiondate is a Unix timestamp; it is converted so it can be compared with server
        // time, not device time.
        var settedDate = ServerTimeAgent.UnixTimeStampToDateTime(_data.user.Value.promotiondate);

        // A reminder is only queued when more than an hour remains, so the delay passed below is
        // always positive.
        if (settedDate - ServerTimeAgent.Instance.ServerTime >
            TimeSpan.FromHours(1)){
            // Delay fires one hour before the promotion date, e.g. date 5h from now gives a 4h
            // delay.
            LocalNotificationManager.EnqueuePromotionNotification(
                settedDate - ServerTimeAgent.Instance.ServerTime - TimeSpan.FromHours(1));
        }
    }

    public void OnFailedGetInitData(){
    }

    #endregion
}
