/*
 * Drives the dice page header and purchase controls. ChangeTopIcons recolors the center images and
 * reloads ring, symbol and dice textures into the profile and piece previews, then
 * onCustomItemChanged refreshes the confirm button, the video-purchase popup and the VIP popup in
 * that order. The daily video limit decides whether the popups let the player watch another video.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DicesPageUI : PageUI
{
    /// <summary>
    /// Popups allow another video while the seen count is below this: 9 seen allows one more, 10
    /// does not.
    /// </summary>
    const int NUMBER_OF_VIDEOS_ALLOWED_TO_WATCH_PER_DAY = 10;

    [SerializeField] public RawImage ProfileSymbol;
    [SerializeField] public RawImage ProfileRing;
    [SerializeField] public Image ProfileCenter;

    [SerializeField] public RawImage PeiceSymbol;
    [SerializeField] public RawImage PeiceRing;
    [SerializeField] public Image PeiceCenter;

    [SerializeField] public Toggle[] CustomTabs;//Dice--Ring--Symbol
    [SerializeField] public RawImage DiceIcon;

    [SerializeField] public RTLTMPro.RTLTextMeshPro
        ConfirmButtonText; //It shows the summation of new owned items and directly buys it

    [SerializeField] public Button
        ConfirmButton; //This ui buys new owned items and doesnt change the equipped and is owned by user from items

    [SerializeField] public CustomItemExtraMenuPopupUi CustomItemExtraMenuPopupUi;
    [SerializeField] public CustomizationManager CustomizationManager;


    private void onCustomItemChanged()
    {
        // The button is hidden first so ShowBuyButton, which only ever shows it, leaves it hidden
        // when nothing costs coins.
        ConfirmButton.gameObject.SetActive(false);
        ShowBuyButton();
        ShowExtraMenuPopup();
        ShowVipPopup();

    }

    public void ChangeTopIcons(CustomizationManagerData customData, bool isLastChangeColor4)
    {
        // The flag picks which palette the stored color index belongs to: Color4 indexes the
        // 4-player colors, Color6 the 6-player colors.
        if (isLastChangeColor4)
        {
            ProfileCenter.color = Board.Colors4Players[customData.Color4];
            PeiceCenter.color = Board.Colors4Players[customData.Color4];
        }
        else
        {
            ProfileCenter.color = Board.Colors6Players[customData.Color6];
            PeiceCenter.color = Board.Colors6Players[customData.Color6];
        }


        // The second ring request joins the first one's download or cache entry rather than
        // fetching again.
        CustomizationTexturesCache.GetCustomItemTexture(customData.Ring, null, ProfileRing);
        CustomizationTexturesCache.GetCustomItemTexture(customData.Ring, null, PeiceRing);

        CustomizationTexturesCache.GetCustomItemTexture(customData.Symbol, null, ProfileSymbol);
        // The piece symbol uses the flat variant, the profile symbol the normal one.
        CustomizationTexturesCache.GetFlatSymbolTexture(customData.Symbol, null, PeiceSymbol);

        CustomizationTexturesCache.GetCustomItemTexture(customData.Dice, null, DiceIcon);
        onCustomItemChanged();
    }


    private void ShowExtraMenuPopup()
    {
        // The popup appears only when GetVideoShopItem returns an item; unknown item types log and
        // return without showing it.
        VideoShopItem SelectedItem = CustomizationManager.GetVideoShopItem();
        if (SelectedItem != null)
        {
            switch (SelectedItem.itemtype)
            {
                case ShopItem.Type.Ring:
                    GetComponent<DicesPageRingTabUi>().GetRecordObject(SelectedItem.storeid);
                    break;
                case ShopItem.Type.Symbol:
                    GetComponent<DicesPageSymbolTabUi>().GetRecordObject(SelectedItem.storeid);
                    break;
                case ShopItem.Type.Dice:
                    GetComponent<DicesPageDiceTabUi>().GetRecordObject(SelectedItem.storeid);
                    break;
                default:
                    Debug.LogError("Wrong Item Type");
                    return;
            }

            // The first action buys with video, the second switches that item type back to its
            // last items.
            CustomItemExtraMenuPopupUi.ShowPopup(SelectedItem, () =>
            {
                CustomizationManager.BuyFromServerWithVideo(SelectedItem);
            }, () => { CustomizationManager.SwitchToLastItems(SelectedItem.itemtype); },
                CustomizationManager.customVideoCount.CurrentVideoSeen <
                NUMBER_OF_VIDEOS_ALLOWED_TO_WATCH_PER_DAY);
        }
    }

    private void ShowVipPopup()
    {
        if ((CustomizationManager.ShouldOpenVipPopup(out var item)))
        {
            VipPurchasePopupUi vipPopupUi =
                Instantiate(Resources.Load<VipPurchasePopupUi>("UiPrefabs/VipPopup"));
            // Parented with worldPositionStays false so the popup keeps its prefab layout under
            // the spawn object.
            vipPopupUi.transform.SetParent(GameObject.Find("/Canvas/VipPopupSpawnHere").transform, false);
            vipPopupUi.ShowPopup( 1);


            // When ShouldOpenVipPopup hands back an item, that item's type is switched back to its
            // last items.
            if (item != null)
            {
                CustomizationManager.SwitchToLastItems(item.itemtype);
            }
        }
    }

    public void SetPopupUi(VideoShopItem videoShopItem)
    {
        CustomItemExtraMenuPopupUi.SetUiWithAnimation(videoShopItem,
            CustomizationManager.customVideoCount.CurrentVideoSeen <
            NUMBER_OF_VIDEOS_ALLOWED_TO_WATCH_PER_DAY);
    }

    void ShowBuyButton()
    {
        float allItemsPrice = CustomizationManager.CalculateAllItemsPrice();
        // A price of 0 or less leaves the button as onCustomItemChanged hid it.
        if (allItemsPrice > 0)
        {
            ConfirmButtonText.text = allItemsPrice.ToString();
            ConfirmButton.gameObject.SetActive(true);
        }
    }

    public void Pressed_ConfirmButton_BuyCustoms()
    {
        CustomizationManager.BuyFromServerWithCoin();
    }

    public void Pressed_DiceButtonInTop()
    {
        CustomTabs[0].isOn = true;
    }

    public void Pressed_ProfileButtonInTop()
    {
        // Advances to the tab after the one that is on: none on gives -1 and selects tab 0, while
        // an index of 3 becomes 4 and wraps to 1.
        int tabIndex = System.Array.FindIndex(CustomTabs, w => w.isOn);
        tabIndex++;
        if (tabIndex == 4)
        {
            tabIndex = 1;
        }

        CustomTabs[tabIndex].isOn = true;
    }
}
