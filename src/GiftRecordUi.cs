using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gift of the chat popup: its picture and its price.
/// </summary>
public class GiftRecordUi : MonoBehaviour
{
    public RTLTextMeshPro PriceText;
    public RawImage Icon;
    public ImageLoadingController loading;

    public void SetData(string priceText, string storeId)
    {
        PriceText.text = priceText;
        CustomizationTexturesCache.GetCustomItemTexture(storeId, loading, Icon);
    }
}
