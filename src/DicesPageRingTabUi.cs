/*
 * Builds the ring tab of the dice page: one toggle record per shop ring, created under the scroll
 * content and kept in records. InitItems must run first; UpdateSelected does nothing until it has,
 * and the other lookups search only the records it built. A toggle pick is forwarded to
 * CustomizationManager.RingChangedInUi.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DicesPageRingTabUi : MonoBehaviour
{
    [SerializeField] public Transform RingScrollViewContent;
    [SerializeField] public ToggleGroup RingToggleGroup;

    [SerializeField] public GameObject
        CustomizationContainerPrefab;//This object containes all info shown in dices page (image - price - description)

    [SerializeField] public CustomizationManager CustomizationManager;
    List<ShopItem> _allRingFromShop;
    List<VideoShopItem> _allRingsWithVideos;

    List<CustomizationContainerRecordUi> records = new List<CustomizationContainerRecordUi>();
    bool isInit;


    /// <summary>
    /// Rebuilds from scratch: old children are destroyed and records cleared before new records are
    /// made, ordered by sort and then by discounted price.
    /// </summary>
    public void InitItems(string selectedRingId)
    {
        foreach (Transform child in RingScrollViewContent)
        {
            Destroy(child.gameObject);
        }

        records.Clear();

        //OleCode: setting items with video
        _allRingFromShop = CustomizationManager.AllCustomItems.Where(q => q.itemtype == ShopItem.Type.Ring)
            .OrderBy(q => q.sort).ThenBy(q => q.priceafterdiscount).ToList();
        _allRingsWithVideos = CustomizationManager.AllItemWithVideos.Where(q => q.itemtype == ShopItem.Type.Ring)
            .ToList();

        for (int i = 0; i < _allRingFromShop.Count; i++)
        {
            GameObject TempCustomizationContainer =
                Instantiate(CustomizationContainerPrefab, RingScrollViewContent);
            float targetPriceToDisplay;
            // Coin items show their discounted price; other currencies show what remains after
            // videos already watched, e.g. price 5 with 2 seen shows 3, or the full price when no
            // video entry matches.
            if (_allRingFromShop[i].currency == ShopItem.CurrencyType.Coin)
            {
                targetPriceToDisplay = _allRingFromShop[i].priceafterdiscount;
            }
            else
            {
                VideoShopItem m = _allRingsWithVideos.FirstOrDefault(q => q.storeid == _allRingFromShop[i].storeid);
                if (m != null)
                {
                    targetPriceToDisplay = _allRingFromShop[i].priceafterdiscount - m.CurrentVideoSeen;
                }
                else
                {
                    targetPriceToDisplay = _allRingFromShop[i].priceafterdiscount;
                }
            }


            CustomizationContainerRecordUi recordUi = TempCustomizationContainer.GetComponent<CustomizationContainerRecordUi>();

            // Owned is true when the id appears in the owned-or-free list; selected when it equals
            // selectedRingId.
            recordUi.SetData(RingToggleGroup,
                _allRingFromShop[i].storeid,
                targetPriceToDisplay,
                CustomizationManager.AllUserOwnedOrFreeCustomItems.Any(q => q.storeid == _allRingFromShop[i].storeid),
                selectedRingId == _allRingFromShop[i].storeid,
                _allRingFromShop[i].currency, _allRingFromShop[i].newitem == 1, OnToggleSelected);

            records.Add(recordUi);
        }


        isInit = true;
    }

    /// <summary>
    /// Refreshes one record after a video is watched, passing it as selected with video currency;
    /// the item must already have a record, since First throws otherwise.
    /// </summary>
    public void ChangeAnItemVideoCounter(VideoShopItem item)
    {
        records.First(q => q.StoreId == item.storeid).SetData(RingToggleGroup,
            item.storeid,
            item.priceafterdiscount - item.CurrentVideoSeen,
            CustomizationManager.AllUserOwnedOrFreeCustomItems.Any(q => q.storeid == item.storeid),
            true, ShopItem.CurrencyType.Video, item.newitem == 1, OnToggleSelected);
    }

    public void UpdateSelected(string id)
    {
        if (!isInit)
        {
            return;
        }

        // An id without a record throws here too; through the toggle group, turning this toggle on
        // turns the others in the group off.
        records.First(q => q.StoreId == id).myToggle.isOn = true;
    }

    public void OnToggleSelected(string itemName)
    {
        CustomizationManager.RingChangedInUi(itemName);
    }


    /// <summary>
    /// Returns null when no record has this id.
    /// </summary>
    public CustomizationContainerRecordUi GetRecordObject(string id)
    {
        return records.FirstOrDefault(q => q.StoreId == id);
    }
}
