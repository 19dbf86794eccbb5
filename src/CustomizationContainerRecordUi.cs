/*
 * Fills a reused item record: it rebinds the toggle to the given group and callback, shows the
 * price and currency only for unowned items, and starts loading the item's picture into ItemImage
 * with Loading as its spinner.
 */
using System;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of a customization tab: its image, and its price with the currency while it is not
/// owned. Turning its toggle on picks it.
/// </summary>
public class CustomizationContainerRecordUi : MonoBehaviour
{
    public Toggle myToggle;
    public RawImage ItemImage;
    public ImageLoadingController Loading;
    public GameObject PriceRoot;
    public RTLTextMeshPro PriceText;
    public GameObject CoinIcon;
    public GameObject VideoIcon;
    public GameObject VipIcon;
    public GameObject NewBadge;

    public string StoreId { get; private set; }

    public void SetData(ToggleGroup group, string storeId, float price, bool owned, bool selected,
        ShopItem.CurrencyType currency, bool isNew, Action<string> onSelected)
    {
        StoreId = storeId;
        // Records are filled again for each item, so the previous item's callback is dropped
        // before the new one is added.
        myToggle.onValueChanged.RemoveAllListeners();
        myToggle.group = group;
        // This is set before the listener is added, so the initial selection does not call
        // onSelected.
        myToggle.isOn = selected;
        myToggle.onValueChanged.AddListener(isOn =>
        {
            if (isOn)
            {
                onSelected(StoreId);
            }
        });

        PriceRoot.SetActive(!owned);
        PriceText.text = price.ToString();
        // Only the matching currency icon shows, and a currency other than these three shows none.
        CoinIcon.SetActive(currency == ShopItem.CurrencyType.Coin);
        VideoIcon.SetActive(currency == ShopItem.CurrencyType.Video);
        VipIcon.SetActive(currency == ShopItem.CurrencyType.Vip);
        NewBadge.SetActive(isNew);
        CustomizationTexturesCache.GetCustomItemTexture(storeId, Loading, ItemImage);
    }
}
