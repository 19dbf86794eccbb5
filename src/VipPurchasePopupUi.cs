using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells that an item is for VIP players; the close button removes the popup.
/// </summary>
public class VipPurchasePopupUi : MonoBehaviour
{
    public RTLTextMeshPro Message;
    public Button CloseButton;

    private void Awake()
    {
        CloseButton.onClick.AddListener(() => Destroy(gameObject));
    }

    public void ShowPopup(int page)
    {
        Message.text = Localization.Get("Vip_Popup_Message");
        gameObject.SetActive(true);
    }
}
