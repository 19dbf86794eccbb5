/*
 * Builds the symbol tab of the dice page: one toggle record per shop symbol, plus a start of each
 * symbol's flat texture load so later requests find it cached or already downloading. InitItems
 * must run before UpdateSelected does anything; picks go to
 * CustomizationManager.SymbolChangedInUi.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DicesPageSymbolTabUi : MonoBehaviour
{
    [SerializeField] public Transform SymbolScrollViewContent;
    [SerializeField] public ToggleGroup SymbolToggleGroup;

    [SerializeField] public GameObject
        CustomizationContainerPrefab;//This object containes all info shown in dices page (image - price - description)

    [SerializeField] public CustomizationManager CustomizationManager;


    private List<CustomizationContainerRecordUi> records = new List<CustomizationContainerRecordUi>();

    List<ShopItem> _allSymbolsFromShop;
    List<VideoShopItem> _allSymbolsWithVideos;
    private bool isInit;


    /// <summary>
    /// Destroys previous children and clears records first, then lists symbols ordered by sort and
    /// then by discounted price.
    /// </summary>
    public void InitItems(string selectedSymbolId)
    {
        foreach (Transform child in SymbolScrollViewContent)
        {
            Destroy(child.gameObject);
        }

        records.Clear();

        //OleCode: setting items with video
        _allSymbolsFromShop = CustomizationManager.AllCustomItems.Where(q => q.itemtype == ShopItem.Type.Symbol)
            .OrderBy(q => q.sort).ThenBy(q => q.priceafterdiscount).ToList();
        _allSymbolsWithVideos = CustomizationManager.AllItemWithVideos.Where(q => q.itemtype == ShopItem.Type.Symbol)
            .ToList();


        for (int i = 0; i < _allSymbolsFromShop.Count; i++)
        {
            GameObject TempCustomizationContainer =
                Instantiate(CustomizationContainerPrefab, SymbolScrollViewContent);
            float targetPriceToDisplay;
            // Non-coin items show the price left after watched videos, e.g. 4 with 1 seen shows 3;
            // without a matching video entry the full price is shown.
            if (_allSymbolsFromShop[i].currency == ShopItem.CurrencyType.Coin)
            {
                targetPriceToDisplay = _allSymbolsFromShop[i].priceafterdiscount;
            }
            else
            {
                VideoShopItem m = _allSymbolsWithVideos.FirstOrDefault(q => q.storeid == _allSymbolsFromShop[i].storeid);
                if (m != null)
                {
                    targetPriceToDisplay = _allSymbolsFromShop[i].priceafterdiscount - m.CurrentVideoSeen;
                }
                else
                {
                    targetPriceToDisplay = _allSymbolsFromShop[i].priceafterdiscount;
                }
            }


            CustomizationContainerRecordUi recordUi =
                TempCustomizationContainer.GetComponent<CustomizationContainerRecordUi>();

            // Owned comes from the owned-or-free list; selected when the id equals
            // selectedSymbolId.
            recordUi.SetData(SymbolToggleGroup,
                _allSymbolsFromShop[i].storeid, targetPriceToDisplay,
                CustomizationManager.AllUserOwnedOrFreeCustomItems.Any(q =>
                    q.storeid == _allSymbolsFromShop[i].storeid),
                selectedSymbolId == _allSymbolsFromShop[i].storeid,
                _allSymbolsFromShop[i].currency, _allSymbolsFromShop[i].newitem == 1, OnToggleSelected
            );

            records.Add(recordUi);
            // Null loading and target only start the download, so a later flat-symbol request can
            // be served from the cache or the running promise; the weak cache may still drop it
            // before then.
            CustomizationTexturesCache.GetFlatSymbolTexture(_allSymbolsFromShop[i].storeid, null, null);
        }

        isInit = true;
    }

    /// <summary>
    /// Needs an existing record for the item, since First throws otherwise; the record is redrawn
    /// as selected with video currency.
    /// </summary>
    public void ChangeAnItemVideoCounter(VideoShopItem item)
    {
        records.First(q => q.StoreId == item.storeid).SetData(SymbolToggleGroup,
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

        // Ids without a record throw here as well.
        records.First(q => q.StoreId == id).myToggle.isOn = true;
    }

    public void OnToggleSelected(string itemName)
    {
        CustomizationManager.SymbolChangedInUi(itemName);
    }

    /// <summary>
    /// Returns null when no record matches.
    /// </summary>
    public CustomizationContainerRecordUi GetRecordObject(string id)
    {
        return records.FirstOrDefault(q => q.StoreId == id);
    }
}
