/*
 * Wires the Game scene's chat onto a canvas and a Visualiser. It adds the VIP popup's spawn point,
 * loads the three balloon prefabs from Resources and gives the quick chat popup its cell prefabs
 * and button listeners. It then moves the extra popup under the canvas and connects its block,
 * friend request and report buttons, and finally wires the paywall's pay and VIP buttons. Each
 * popup goes through GameScene.Popup before its buttons are connected.
 */
using RTLTMPro;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The Game scene's chat: the quick chat popup with its cell prefabs and extra popup, the
    /// balloons, the free-text chat's input and its paywall.
    /// </summary>
    public static class ChatUi
    {
        /// <summary>
        /// Every call adds listeners again, so calling this twice for one Visualiser would make
        /// each tap run its handler twice.
        /// </summary>
        public static void Build(Transform canvas, Visualiser visualiser)
        {
            GameScene.Child(canvas, "VipPopupSpawnHere");
            visualiser.EmojiBallonPrefab = Resources.Load<InGameEmojiBallon>("EmojiBallon");
            visualiser.GiftBallonPrefab = Resources.Load<InGameGiftBallon>("GiftBallon");
            visualiser.ChatBallonPrefab = Resources.Load<UnrestrictedChatBallon>("ChatBallon");

            var chat = visualiser.ChatPopup;
            GameScene.Popup(chat);
            // Each prefab carries the component types listed with it, so the cells built from them
            // have the Button or Toggle that ChatFlow's Cell lookups search for.
            chat.SentenceCategoryTitlePrefab = Host.Prefab("CategoryTitle", typeof(RTLTextMeshPro));
            chat.SentenceCategoryContentPrefab = Host.Prefab("CategoryContent", typeof(RectTransform));
            chat.SentenceCellPrefab = Host.Prefab("Sentence", typeof(Button), typeof(RTLTextMeshPro));
            chat.SentenceCategoryOverlayPrefab = Host.Prefab("CategoryOverlay", typeof(SentenceGategoryOverlay));
            chat.EmojiPrefab = Host.Prefab("Emoji", typeof(Button), typeof(EmojiRecordUi));
            chat.GiftPrefab = Host.Prefab("Gift", typeof(Toggle), typeof(GiftRecordUi));
            chat.SendGiftButton.onClick.AddListener(chat.Pressed_SendGift);
            chat.SendToAllGiftButton.onClick.AddListener(chat.Pressed_SendToAllGift);
            // A Button is added to the extra button's object and listened to here; ChatFlow taps
            // this same component through GetComponent<Button>.
            chat.ExtraButton.gameObject.AddComponent<Button>().onClick.AddListener(chat.Pressed_ExtraButton);

            var extra = chat.inGameChatExtraPopup;
            // With worldPositionStays false the popup keeps its local layout and sits directly
            // under the canvas rather than inside the chat popup.
            extra.transform.SetParent(canvas, false);
            GameScene.Popup(extra);
            GameScene.Button(extra.transform, "BlockButton").onClick.AddListener(extra.Pressed_BlockButton);
            GameScene.Button(extra.transform, "FriendRequestButton").onClick.AddListener(extra.Pressed_FriendRequest);
            GameScene.Button(extra.transform, "ReportButton").onClick.AddListener(extra.Pressed_ReportPlayerInGameChat);

            var paywall = visualiser.UnrestrictedChatPopup;
            GameScene.Popup(paywall);
            // UnityEvent runs listeners in the order they are added, so the loading shows before
            // Pressed_SinglePay runs.
            paywall.LoadingButtonView.button.onClick.AddListener(paywall.LoadingButtonView.ShowLoading);
            paywall.LoadingButtonView.button.onClick.AddListener(paywall.Pressed_SinglePay);
            GameScene.Button(paywall.transform, "BuyVipButton").onClick.AddListener(paywall.Pressed_BuyVip);
        }
    }
}
