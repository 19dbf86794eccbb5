using System;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lock over a sentence category the user has not bought: it follows the category's cells and
/// its button buys the category with coins.
/// </summary>
public class SentenceGategoryOverlay : MonoBehaviour
{
    public RectTransform TargetRectTrans;
    public Transform TargetSentenceContentTransform;
    public RTLTextMeshPro PriceText;
    public Button BuyButton;

    public void SetData(ShopItem shopItem, Action onBeforeBuy)
    {
        PriceText.text = shopItem.priceafterdiscount.ToString();
        BuyButton.onClick.AddListener(() =>
        {
            onBeforeBuy();
            PaymentListController.Instance.BuyForUser(shopItem.storeid);
        });
    }

    private void LateUpdate()
    {
        transform.position = TargetRectTrans.position;
    }
}
