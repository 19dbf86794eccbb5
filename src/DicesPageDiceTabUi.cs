/*
 * Builds the dice tab as one record per dice item from CustomizationManager's lists. Each record
 * gets a price, an owned flag, a selected flag and a currency, and reports clicks back as
 * DiceChangedInUi. InitItems must run first: ChangeAnItemVideoCounter and UpdateSelected look up
 * records by store id. ChangeAnItemVideoCounter fails if the id has no record, while
 * UpdateSelected is ignored before initialisation. GetRecordObject returns null for an unknown id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DicesPageDiceTabUi : MonoBehaviour
{
    public Transform DiceScrollViewContent;
    public ToggleGroup DiceToggleGroup;
    public GameObject CustomizationContainerPrefab;
    public CustomizationManager CustomizationManager;

    private List<ShopItem> _allDicesFromShop;
    private List<VideoShopItem> _allDicesWithVideos;

    private List<CustomizationContainerRecordUi> records = new List<CustomizationContainerRecordUi>();
    
    private bool isInit;
    
    public void InitItems(string selectedDiceId)
    {
        foreach (Transform child in DiceScrollViewContent)
        {
            // Destroy is deferred to the end of the frame, but records is cleared at once, so only
            // the new records are tracked.
            Destroy(child.gameObject);
        }

        records.Clear();
        // Ordered by the sort field, with discounted price breaking ties.
        _allDicesFromShop = CustomizationManager.AllCustomItems
            .Where(q => q.itemtype == ShopItem.Type.Dice)
            .OrderBy(q => q.sort)
            .ThenBy(q => q.priceafterdiscount)
            .ToList();
        _allDicesWithVideos = CustomizationManager.AllItemWithVideos
            .Where(q => q.itemtype == ShopItem.Type.Dice)
            .ToList();
        for (var i = 0; i < _allDicesFromShop.Count; i++)
        {
            var gameOb = Instantiate(CustomizationContainerPrefab, DiceScrollViewContent);
            float price;
            if (_allDicesFromShop[i].currency == ShopItem.CurrencyType.Coin)
            {
                price = _allDicesFromShop[i].priceafterdiscount;
            }
            else
            {
                var video = _allDicesWithVideos.FirstOrDefault(q => q.storeid == _allDicesFromShop[i].storeid);
                // For video items, the price shows the views still needed; a price of 5 with 2
                // views seen shows 3.
                if (video != null) price = _allDicesFromShop[i].priceafterdiscount - video.CurrentVideoSeen;
                else price = _allDicesFromShop[i].priceafterdiscount;
            }

            var gameObjectUi = gameOb.GetComponent<CustomizationContainerRecordUi>();
            gameObjectUi.SetData(DiceToggleGroup, _allDicesFromShop[i].storeid, price,
                CustomizationManager.AllUserOwnedOrFreeCustomItems.Any(q => q.storeid == _allDicesFromShop[i].storeid),
                selectedDiceId == _allDicesFromShop[i].storeid, _allDicesFromShop[i].currency,
                _allDicesFromShop[i].newitem == 1, OnToggleSelected);

            records.Add(gameObjectUi);
        }

        isInit = true;
    }

    public void ChangeAnItemVideoCounter(VideoShopItem item)
    {
        var targetRecord = records.First(q => q.StoreId == item.storeid);
        // Rebuilds the record with the remaining view count and marks it selected.
        targetRecord.SetData(DiceToggleGroup, item.storeid, item.priceafterdiscount - item.CurrentVideoSeen,
            CustomizationManager.AllUserOwnedOrFreeCustomItems.Any(q => q.storeid == item.storeid),
            true, ShopItem.CurrencyType.Video, item.newitem == 1, OnToggleSelected);
    }


    public void UpdateSelected(string id)
    {
        if(!isInit) return;
        records.First(q => q.StoreId == id).myToggle.isOn = true;
    }

    public void OnToggleSelected(string itemName)
    {
        CustomizationManager.DiceChangedInUi(itemName);
    }

    public CustomizationContainerRecordUi GetRecordObject(string id)
    {
        return records.FirstOrDefault(q=>q.StoreId == id);
    }
}
