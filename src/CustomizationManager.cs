/*
 * Keeps the player's dice, ring, symbol and two colour choices in step with the server user
 * record, the shop catalogue and the purchase list. Server updates arrive through OnDataChanged,
 * which fills the working selection and lastData. The first time, or when VIP status changes, it
 * rebuilds the owned and video lists, and the tab pages are rebuilt afterwards. The tabs report
 * picks back through the ChangedInUi methods. Owned picks are saved, while unowned ones stay as
 * previews until they are bought with coins or with enough watched videos. A daily count of
 * watched videos is kept on disk.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine;

public class CustomizationManager : MonoBehaviour, IView<User>, IEzSaver
{
    /// <summary>
    /// Key for the saved daily video counter, read in OnEnable and written after each video
    /// purchase attempt.
    /// </summary>
    private const string FILE_NAME = nameof(CustomizationManager);

    public CustomVideoCount customVideoCount;
    public DicesPageUI dicesPageUI;
    public DicesPageColorTabUi dicesPageColorTabUi;
    public DicesPageDiceTabUi dicesPageDiceTabUi;
    public DicesPageRingTabUi dicesPageRingTabUi;
    public DicesPageSymbolTabUi dicesPageSymbolTabUi;

    public LoadingButtonView buyButtonLoading;

    /// <summary>
    /// Values last received from the server or set by a completed purchase; the baseline for
    /// HasChange and the fallback saved when a picked item is not owned.
    /// </summary>
    private CustomizationManagerData lastData = new CustomizationManagerData();

    /// <summary>
    /// Working selection shown in the UI; it can hold an unowned item being previewed.
    /// </summary>
    private CustomizationManagerData CustomizationData = new CustomizationManagerData();

    /// <summary>
    /// Tells ChangeTopIcons which colour group the player changed most recently.
    /// </summary>
    [HideInInspector] public bool IsLastChangeColor4;

    /// <summary>
    /// True when any of the five working values differs from lastData; previewing a new ring while
    /// everything else matches gives true.
    /// </summary>
    public bool HasChange => lastData.Color4 != CustomizationData.Color4 ||
                             lastData.Color6 != CustomizationData.Color6 ||
                             lastData.Dice != CustomizationData.Dice ||
                             lastData.Ring != CustomizationData.Ring ||
                             lastData.Symbol != CustomizationData.Symbol;

    /// <summary>
    /// Invoked after every coin purchase attempt, whether or not it succeeded.
    /// </summary>
    public Action OnPurchaseComplete;
    private bool _isUserVip;

    /// <summary>
    /// Videos watched today across all items; OnEnable resets the count to 0 once the server date
    /// passes VideoSeenDate.
    /// </summary>
    public class CustomVideoCount
    {
        public DateTime VideoSeenDate;
        public int CurrentVideoSeen;
    }

    /// <summary>
    /// All three lists stay null until UpdateOwnList first succeeds, and GetUnownedItem treats that
    /// state as owning everything.
    /// </summary>
    public List<ShopItem> AllUserOwnedOrFreeCustomItems { get; private set; }
    public List<ShopItem> AllCustomItems { get; private set; }
    public List<VideoShopItem> AllItemWithVideos { get; private set; }

    #region IView

    public void UpdateCustomDataInServer()
    {
        // Colours are copied as they are, while each item falls back to lastData if it is not
        // owned, so an unowned preview is never saved.
        var newCustomizationManagerData = new CustomizationManagerData();
        newCustomizationManagerData.Color4 = CustomizationData.Color4;
        newCustomizationManagerData.Color6 = CustomizationData.Color6;

        newCustomizationManagerData.Dice = GetUnownedItem(CustomizationData.Dice) != null
            ? lastData.Dice
            : CustomizationData.Dice;
        newCustomizationManagerData.Ring = GetUnownedItem(CustomizationData.Ring) != null
            ? lastData.Ring
            : CustomizationData.Ring;
        newCustomizationManagerData.Symbol = GetUnownedItem(CustomizationData.Symbol) != null
            ? lastData.Symbol
            : CustomizationData.Symbol;

        // A -1 left from the CustomizationManagerData defaults means the data has not arrived yet,
        // so nothing is sent.
        if (newCustomizationManagerData.Color4 == -1 || newCustomizationManagerData.Color6 == -1 ||
            newCustomizationManagerData.Dice == "-1" || newCustomizationManagerData.Ring == "-1" ||
            newCustomizationManagerData.Symbol == "-1")
        {
            return;
        }

        UserController.Instance.UpdateCustomDataInServer(newCustomizationManagerData, () => { });
    }

    private void UpdateOwnList()
    {
        // The payment list loads first and the catalogue second; if the payment list fails,
        // nothing is rebuilt and the old lists stay.
        PaymentListController.Instance.LoadData().Done((paymentListSuccess, paymentListData) =>
        {
            if (paymentListSuccess)
            {
                ShopItemsDataManager.Instance.GetData((result) =>
                {
                    AllUserOwnedOrFreeCustomItems = new List<ShopItem>();
                    AllCustomItems = result
                        .Where(q => q.itemtype == ShopItem.Type.Ring || q.itemtype == ShopItem.Type.Symbol ||
                                    q.itemtype == ShopItem.Type.Dice).ToList();
                    for (var i = 0; i < AllCustomItems.Count; i++)
                    {
                        var isOnwed = false;
                        // Ownership rules, in order: VIP items are owned only while the user is
                        // VIP; items priced 0 or less are free; otherwise a bank record with state
                        // 1 is required.
                        if (AllCustomItems[i].currency == ShopItem.CurrencyType.Vip)
                        {
                            isOnwed = _isUserVip;
                        }
                        else if (AllCustomItems[i].priceafterdiscount <= 0)
                        {
                            isOnwed = true;
                        }
                        else if (paymentListData != null)
                        {
                            var bankInfo = paymentListData.bankItems.FirstOrDefault(q =>
                                q.item_store_id == AllCustomItems[i].storeid);
                            if (bankInfo != null && bankInfo.state == 1)
                                isOnwed = true;
                        }

                        if (isOnwed)
                            AllUserOwnedOrFreeCustomItems.Add(AllCustomItems[i]);
                    }

                    AllItemWithVideos = new List<VideoShopItem>();
                    for (var i = 0; i < AllCustomItems.Count; i++)
                    {
                        // Video items with no bank record start at 0 views, state 0 resumes the
                        // stored watch count, and any other state skips the item.
                        if (AllCustomItems[i].currency == ShopItem.CurrencyType.Video && paymentListData != null)
                        {
                            var video = new VideoShopItem(AllCustomItems[i]);
                            // The price is the number of videos needed, truncated to int; a price
                            // of 3 means three views.
                            video.TotalVideoNeeded = (int) AllCustomItems[i].priceafterdiscount;
                            var bankInfo = paymentListData.bankItems.FirstOrDefault(q =>
                                q.item_store_id == AllCustomItems[i].storeid);
                            if (bankInfo == null)
                                video.CurrentVideoSeen = 0;
                            else if (bankInfo.state == 0)
                                video.CurrentVideoSeen = bankInfo.watch_video;
                            else
                                continue;

                            AllItemWithVideos.Add(video);
                        }
                    }

                    // Pages are built only after both lists exist, because the tabs read them.
                    InitPages();
                });
            }
        });
    }

    private void InitPages()
    {
        // Unity reports a destroyed component as null, and this callback can arrive after the
        // object is gone.
        if (this == null)
        {
            return;
        }
        dicesPageColorTabUi.InitColors(CustomizationData.Color4, CustomizationData.Color6);
        dicesPageDiceTabUi.InitItems(CustomizationData.Dice);
        dicesPageRingTabUi.InitItems(CustomizationData.Ring);
        dicesPageSymbolTabUi.InitItems(CustomizationData.Symbol);
    }

    #endregion

    #region Buy Functions

    /// <summary>
    /// Buys every currently picked unowned coin item in one request.
    /// </summary>
    public void BuyFromServerWithCoin()
    {
        var items = new List<string>();
        var ringItem = GetUnownedItem(CustomizationData.Ring);
        if (ringItem != null && ringItem.currency == ShopItem.CurrencyType.Coin) items.Add(ringItem.storeid);
        var symbolItem = GetUnownedItem(CustomizationData.Symbol);
        if (symbolItem != null && symbolItem.currency == ShopItem.CurrencyType.Coin) items.Add(symbolItem.storeid);
        var diceItem = GetUnownedItem(CustomizationData.Dice);
        if (diceItem != null && diceItem.currency == ShopItem.CurrencyType.Coin) items.Add(diceItem.storeid);

        PaymentListController.Instance.BuyForUser(items.ToArray()).Done((purchaseResult) =>
        {
            if (purchaseResult.Successful)
            {
                // On success, both CustomizationData and lastData are set, so HasChange no longer
                // counts the bought items. The items join the owned list before the save, which
                // then sends them instead of falling back.
                if (ringItem != null && ringItem.currency == ShopItem.CurrencyType.Coin)
                {
                    CustomizationData.Ring = ringItem.storeid;
                    lastData.Ring = ringItem.storeid;
                    AllUserOwnedOrFreeCustomItems.Add(ringItem);
                }

                if (symbolItem != null && symbolItem.currency == ShopItem.CurrencyType.Coin)
                {
                    CustomizationData.Symbol = symbolItem.storeid;
                    lastData.Symbol = symbolItem.storeid;
                    AllUserOwnedOrFreeCustomItems.Add(symbolItem);
                }

                if (diceItem != null && diceItem.currency == ShopItem.CurrencyType.Coin)
                {
                    CustomizationData.Dice = diceItem.storeid;
                    lastData.Dice = diceItem.storeid;
                    AllUserOwnedOrFreeCustomItems.Add(diceItem);
                }

                UpdateCustomDataInServer();
                InitPages();
            }

            OnPurchaseComplete?.Invoke();
            buyButtonLoading.HideLoading();
        });
    }

    public void BuyFromServerWithVideo(VideoShopItem videoShopItem)
    {
        // The daily counter is increased and saved before the request, so a failed purchase still
        // counts as a watched video.
        customVideoCount.CurrentVideoSeen++;
        customVideoCount.VideoSeenDate = ServerTimeAgent.Instance.ServerTime;
        this.WriteToFile(customVideoCount, FILE_NAME);

        var storeId = videoShopItem.storeid;
        PaymentListController.Instance.BuyForUser(storeId).Done((purchaseResult) =>
        {
            if (purchaseResult.Successful)
            {
                videoShopItem.CurrentVideoSeen++;
                var itemType = videoShopItem.itemtype;
                // If 3 videos are needed and 2 were already seen, this success makes 3 and the
                // item becomes owned.
                var itemHasSeenEnough = videoShopItem.CurrentVideoSeen >= videoShopItem.TotalVideoNeeded;
                if (itemHasSeenEnough)
                {
                    AllUserOwnedOrFreeCustomItems.Add(videoShopItem);
                    AllItemWithVideos.Remove(videoShopItem);

                    switch (itemType)
                    {
                        case ShopItem.Type.Ring:
                            CustomizationData.Ring = storeId;
                            lastData.Ring = storeId;
                            break;
                        case ShopItem.Type.Symbol:
                            CustomizationData.Symbol = storeId;
                            lastData.Symbol = storeId;
                            break;
                        case ShopItem.Type.Dice:
                            CustomizationData.Dice = storeId;
                            lastData.Dice = storeId;
                            break;
                        default:
                            Debug.LogError("Wrong Item Type");
                            break;
                    }

                    UpdateCustomDataInServer();
                    InitPages();
                }
                else
                {
                    // Not enough views yet, so only the record's remaining count on the matching
                    // tab is refreshed.
                    switch (itemType)
                    {
                        case ShopItem.Type.Ring:
                            dicesPageRingTabUi.ChangeAnItemVideoCounter(videoShopItem);
                            break;
                        case ShopItem.Type.Symbol:
                            dicesPageSymbolTabUi.ChangeAnItemVideoCounter(videoShopItem);
                            break;
                        case ShopItem.Type.Dice:
                            dicesPageDiceTabUi.ChangeAnItemVideoCounter(videoShopItem);
                            break;
                        default:
                            Debug.LogError("Wrong Item Type");
                            break;
                    }
                }
            }

            // The popup is refreshed in every case, including failure.
            dicesPageUI.SetPopupUi(videoShopItem);
        });
    }

    /// <summary>
    /// Sums the discounted prices of picked items that are unowned and cost coins. For example, an
    /// unowned 100-coin ring, an owned symbol and an unowned video dice give 100.
    /// </summary>
    public float CalculateAllItemsPrice()
    {
        float originalPrice = 0;

        var item = GetUnownedItem(CustomizationData.Ring);
        var ringPrice = item != null && item.currency == ShopItem.CurrencyType.Coin
            ? item.priceafterdiscount
            : 0;
        originalPrice += ringPrice;

        item = GetUnownedItem(CustomizationData.Symbol);
        var symbolPrice = item != null && item.currency == ShopItem.CurrencyType.Coin
            ? item.priceafterdiscount
            : 0;
        originalPrice += symbolPrice;

        item = GetUnownedItem(CustomizationData.Dice);
        var dicePrice = item != null && item.currency == ShopItem.CurrencyType.Coin
            ? item.priceafterdiscount
            : 0;
        originalPrice += dicePrice;

        return originalPrice;
    }

    /// <summary>
    /// Checks ring, then symbol, then dice; the first unowned video pick decides the result, even
    /// if its entry is missing from AllItemWithVideos.
    /// </summary>
    public VideoShopItem GetVideoShopItem()
    {
        // select first useable video shop
        var item = GetUnownedItem(CustomizationData.Ring);
        if (item != null && item.currency == ShopItem.CurrencyType.Video)
        {
            return AllItemWithVideos.FirstOrDefault(q => q.storeid == item.storeid);
        }

        item = GetUnownedItem(CustomizationData.Symbol);
        if (item != null && item.currency == ShopItem.CurrencyType.Video)
        {
            return AllItemWithVideos.FirstOrDefault(q => q.storeid == item.storeid);
        }

        item = GetUnownedItem(CustomizationData.Dice);
        if (item != null && item.currency == ShopItem.CurrencyType.Video)
        {
            return AllItemWithVideos.FirstOrDefault(q => q.storeid == item.storeid);
        }

        return null;
    }

    #endregion


    /// <summary>
    /// Looks at the catalogue regardless of ownership; the first VIP item picked in the order ring,
    /// symbol, dice is returned, and the result is true only for a non-VIP user.
    /// </summary>
    public bool ShouldOpenVipPopup(out ShopItem VipShopItem)
    {
        VipShopItem = null;
        if (AllCustomItems == null)
            return false;
        var ringItem = AllCustomItems.FirstOrDefault(q => q.storeid == CustomizationData.Ring);
        if (ringItem != null && ringItem.currency == ShopItem.CurrencyType.Vip)
        {
            VipShopItem = ringItem;
            return !_isUserVip;
        }

        var symbolItem = AllCustomItems.FirstOrDefault(q => q.storeid == CustomizationData.Symbol);
        if (symbolItem != null && symbolItem.currency == ShopItem.CurrencyType.Vip)
        {
            VipShopItem = symbolItem;
            return !_isUserVip;
        }

        var diceItem = AllCustomItems.FirstOrDefault(q => q.storeid == CustomizationData.Dice);
        if (diceItem != null && diceItem.currency == ShopItem.CurrencyType.Vip)
        {
            VipShopItem = diceItem;
            return !_isUserVip;
        }

        return false;
    }

    /// <summary>
    /// Returns the catalogue item only when the lists are loaded and the id is not in the owned
    /// list. An unknown id is logged and gives null, so the caller treats it like an owned item.
    /// </summary>
    private ShopItem GetUnownedItem(string itemId)
    {
        if (AllUserOwnedOrFreeCustomItems != null &&
            !AllUserOwnedOrFreeCustomItems.Any(q => q.storeid == itemId))
        {
            var item = AllCustomItems.FirstOrDefault(q => q.storeid == itemId);
            if (item == null)
            {
                Debug.LogError("CHECK DATABASE: in item " + itemId + " dar database nist");
                return null;
            }

            return item;
        }

        return null;
    }

    /// <summary>
    /// True before the lists load, so early server data always replaces the working selection.
    /// </summary>
    private bool IsUserOwnItem(string itemId)
    {
        return AllUserOwnedOrFreeCustomItems == null || GetUnownedItem(itemId) == null;
    }

    private void OnEnable()
    {
        // A new day by server time resets the counter in memory; it is saved again on the next
        // video purchase.
        customVideoCount = this.ReadFromFile<CustomVideoCount>(FILE_NAME);
        if (ServerTimeAgent.Instance.ServerTime.Date > customVideoCount.VideoSeenDate.Date)
        {
            customVideoCount.CurrentVideoSeen = 0;
            customVideoCount.VideoSeenDate = ServerTimeAgent.Instance.ServerTime;
        }

        UserController.Instance.AddViewListener(this);
    }

    private void OnDisable()
    {
        UserController.Instance.RemoveViewListener(this);
    }

    public void OnDataChanged(User data)
    {
        bool lastVipState = _isUserVip;
        _isUserVip = VipManager.isVip(data.vip);

        // An item pick is replaced by the server value only if the current pick is owned, so an
        // unowned preview survives server updates.
        CustomizationData.Color4 = data.colour4;
        CustomizationData.Color6 = data.colour6;
        if (IsUserOwnItem(CustomizationData.Dice))
            CustomizationData.Dice = data.dice;
        if (IsUserOwnItem(CustomizationData.Ring))
            CustomizationData.Ring = data.ring;
        if (IsUserOwnItem(CustomizationData.Symbol))
            CustomizationData.Symbol = data.symbol;

        UpdateUI();

        // lastData is updated after the UI refresh. The comparison above therefore used the new
        // selection, while lastData now matches the server.
        lastData.Color4 = data.colour4;
        lastData.Color6 = data.colour6;
        lastData.Dice = data.dice;
        lastData.Ring = data.ring;
        lastData.Symbol = data.symbol;

        // The list is rebuilt on the first call and whenever VIP status changes, because VIP items
        // are owned only while the user is VIP.
        if (AllCustomItems == null || lastVipState != _isUserVip) UpdateOwnList();
    }


    private void UpdateUI()
    {
        dicesPageUI.ChangeTopIcons(CustomizationData, IsLastChangeColor4);
    }

    #region Colors Changed UI

    public void Color4ChangedInUi(int color4)
    {
        CustomizationData.Color4 = color4;
        // A save also happens when lastData still holds -1, although UpdateCustomDataInServer
        // drops it while any field is -1.
        if (CustomizationData.Color4 != lastData.Color4 || lastData.Color4 == -1)
        {
            IsLastChangeColor4 = true;
            UpdateCustomDataInServer();
        }
    }

    public void Color6ChangedInUi(int color6)
    {
        CustomizationData.Color6 = color6;
        if (CustomizationData.Color6 != lastData.Color6 || lastData.Color6 == -1)
        {
            IsLastChangeColor4 = false;
            UpdateCustomDataInServer();
        }
    }

    public void DiceChangedInUi(string dice)
    {
        CustomizationData.Dice = dice;
        CallUpdateIfNecessary(dice);
    }


    public void SymbolChangedInUi(string symbol)
    {
        CustomizationData.Symbol = symbol;
        CallUpdateIfNecessary(symbol);
    }

    public void RingChangedInUi(string ring)
    {
        CustomizationData.Ring = ring;
        CallUpdateIfNecessary(ring);
    }


    /// <summary>
    /// The top icons always refresh, but the selection is saved only if something differs from
    /// lastData and the item just picked is owned.
    /// </summary>
    private void CallUpdateIfNecessary(string itemId)
    {
        UpdateUI();
        if (HasChange && GetUnownedItem(itemId) == null)
        {
            UpdateCustomDataInServer();
        }
    }


    /// <summary>
    /// Reverts one item type to its last saved value and moves that tab's toggle back, using the
    /// tab component on this same GameObject.
    /// </summary>
    public void SwitchToLastItems(ShopItem.Type type)
    {
        switch (type)
        {
            case ShopItem.Type.Ring:
                GetComponent<DicesPageRingTabUi>().UpdateSelected(lastData.Ring);
                CustomizationData.Ring = lastData.Ring;
                break;
            case ShopItem.Type.Symbol:
                CustomizationData.Symbol = lastData.Symbol;
                GetComponent<DicesPageSymbolTabUi>().UpdateSelected(lastData.Symbol);
                break;
            case ShopItem.Type.Dice:
                CustomizationData.Dice = lastData.Dice;
                GetComponent<DicesPageDiceTabUi>().UpdateSelected(lastData.Dice);
                break;
            default:
                Debug.LogError("Wrong Error Type");
                break;
        }

        UpdateUI();
    }


    #endregion

    /// <summary>
    /// Nothing is done on failure; the pages keep whatever they last showed.
    /// </summary>
    public void OnFailedGetInitData()
    {
    }
}
