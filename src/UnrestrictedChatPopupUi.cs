/*
 * Gates the in-game unrestricted chat behind a purchase. ShowPopup either focuses the chat input
 * field at once or shows a popup with the item's price and a VIP option. As a view of
 * PaymentListController it registers only while enabled. OnDataChanged decides whether chatting is
 * allowed by looking for an in_game_chat item in the bank; when one is found, it focuses the
 * stored input field and closes the popup, so it needs the field that ShowPopup stored.
 */
using System.Linq;
using RTLTMPro;
using TMPro;
using UnityEngine;

public class UnrestrictedChatPopupUi : PopupUI, IView<PaymentListData>
{
    private bool isInit;
    private bool _allowedToSendChat = false;
    private TMP_InputField _unrestrictedChat_InputField;
    public LoadingButtonView LoadingButtonView;
    public RTLTextMeshPro SinglePayButtonText;
    public GameObject FreeText;

    private void OnEnable() {
        PaymentListController.Instance.AddViewListener(this);
    }

    private void OnDisable() {
        PaymentListController.Instance.RemoveViewListener(this);
    }

    public void ShowPopup(TMP_InputField unrestrictedChat_InputField, User userData) {
        // Zero in_game_chat on the user marks the free offer: the price, whenever it arrives, is
        // shown struck through next to the free label.
        bool freeOffer = userData != null && userData.in_game_chat == 0;
        ShopItemsDataManager.Instance.GetData((ShopItem[] shopitems) => {
            ShopItem _shopitem = shopitems.FirstOrDefault(q => q.storeid == "in_game_chat");
            // A missing shop entry shows Error on the pay button and leaves the price unset.
            if (_shopitem == null) {
                SinglePayButtonText.text = "Error"; 
                Debug.LogError("not found in_game_chat shopitem");
                return;
            }
            SinglePayButtonText.text = freeOffer ? "<s>" + _shopitem.priceafterdiscount + "</s>" : _shopitem.priceafterdiscount.ToString();
        });

        if (freeOffer) {
            FreeText.SetActive(true);
        }
        else {
            FreeText.SetActive(false);
        }
        
        _unrestrictedChat_InputField = unrestrictedChat_InputField;
        // Until the first data change arrives the allowed flag is not known, so the popup is
        // always shown. After that, an allowed user goes straight to typing.
        if (isInit) {
            if (_allowedToSendChat) {
                unrestrictedChat_InputField.ActivateInputField();
                return;
            }

            ShowPopup();
        }
        else {
            ShowPopup();
        }
    }
    
    public void Pressed_SinglePay() {
        PaymentListController.Instance.BuyForUser(new string[] { "in_game_chat" })
            .Done((resp) => {
                // The loading state on the button is cleared when the purchase call completes.
                LoadingButtonView.HideLoading();
            });
    }

    public void Pressed_BuyVip() {
        VipPurchasePopupUi vipPopupUi = Instantiate(Resources.Load<VipPurchasePopupUi>("UiPrefabs/VipPopup"));
        vipPopupUi.transform.SetParent(GameObject.Find("/Canvas/VipPopupSpawnHere").transform, false);
        vipPopupUi.ShowPopup(1);
        HidePopup();
    }

    public void OnDataChanged(PaymentListData data) {
        // Any callback, even one with null data, marks the state as known for ShowPopup.
        isInit = true;
        
        if (data == null) {
            _allowedToSendChat = false;
            return;
        }

        bool itemBankExist = data.bankItems.Any(q => q.item_store_id == "in_game_chat");
        if (itemBankExist) {
            _allowedToSendChat = true;
            _unrestrictedChat_InputField.ActivateInputField();
            HidePopup();
            return;
        }

        _allowedToSendChat = false;
    }

    public void OnFailedGetInitData() {
        HidePopup();
    }
}
