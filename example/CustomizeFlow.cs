/*
 * Scripts the customization page: after Splash hands over to MainMenu, it opens the page, picks
 * records by store id through their toggles, and taps the confirm button or the video popup's
 * watch button. After each step PrintServer reloads the user and the payment list and prints
 * coins, equipped items and bank states, which shows what each tap changed on the server. Open
 * must run first, because Records, Find and Pick all read the page it returns.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the default flow does, opens the customization page in MainMenu and prints its
    /// items; picks an owned dice, buys a ring for coins, tries a dice it cannot pay for, and
    /// unlocks a ring by watching videos, printing what the server then holds.
    /// </summary>
    public static class CustomizeFlow
    {
        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            Host.Frames(2);
            Console.WriteLine("Signed in: " + UserLoginManager.Instance.IsLogin);

            DicesPageUI page = Open();
            // If no record appears within 30 seconds the run stops here, since every later step
            // looks items up in this list.
            if (!Host.RunUntil(() => Records(page).Length > 0, 30f))
                return;
            foreach (CustomizationContainerRecordUi record in Records(page))
                Console.WriteLine("Item: " + Describe(record));
            PrintServer();

            Console.WriteLine("Picks the owned dice_3");
            Pick(page, "dice_3");
            PrintServer();

            Pick(page, "ring_3");
            Console.WriteLine("Picked ring_3; the confirm button shows " + page.ConfirmButtonText.text + " and buys it");
            Host.Tap(page.ConfirmButton);
            // The confirm button hiding is taken as the end of the purchase, and only then is the
            // server read.
            Host.RunUntil(() => !page.ConfirmButton.gameObject.activeSelf, 10f);
            PrintServer();

            Pick(page, "dice_2");
            Console.WriteLine("Picked dice_2; the confirm button shows " + page.ConfirmButtonText.text + " and buys it");
            Host.Tap(page.ConfirmButton);
            // refusal stays null if no message box appears within 10 seconds, and then nothing is
            // tapped.
            Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 10f);
            MessageBox refusal = UnityEngine.Object.FindObjectOfType<MessageBox>();
            Console.WriteLine("Refused: " + refusal?.Message.text);
            if (refusal != null)
                Host.Tap(refusal.OkButton);
            PrintServer();

            Console.WriteLine("Picks ring_2, which needs videos");
            Pick(page, "ring_2");
            CustomItemExtraMenuPopupUi popup = page.CustomItemExtraMenuPopupUi;
            // Each pass taps Watch once and waits for the progress text to change. The loop ends
            // when the popup hides or a tap fails.
            while (popup.gameObject.activeSelf)
            {
                string before = popup.ProgressText.text;
                Console.WriteLine("Video popup shows " + before + "; watches a video");
                if (!Host.Tap(popup.WatchButton))
                    break;
                Host.RunUntil(() => popup.ProgressText.text != before, 60f);
                Host.Frames(2);
            }
            Console.WriteLine("Video popup closed; ring_2 now: " + Describe(Find(page, "ring_2")));
            PrintServer();
        }

        public static DicesPageUI Open()
        {
            GameObject.Find("/Canvas/MainMenu/_bottomSliderUI/CustomizeTab").GetComponent<Toggle>().isOn = true;
            DicesPageUI page = Host.Objects.First(g => g.name == "DicesPage").GetComponent<DicesPageUI>();
            page.ShowPage();
            return page;
        }

        public static CustomizationContainerRecordUi[] Records(DicesPageUI page)
        {
            return page.GetComponentsInChildren<CustomizationContainerRecordUi>();
        }

        public static CustomizationContainerRecordUi Find(DicesPageUI page, string storeId)
        {
            // First throws when no record has this store id.
            return Records(page).First(r => r.StoreId == storeId);
        }

        /// <summary>A tap on an item's toggle; runs frames until the server has answered.</summary>
        public static void Pick(DicesPageUI page, string storeId)
        {
            Find(page, storeId).myToggle.isOn = true;
            // The condition never holds, so this just runs frames until the one-second limit.
            Host.RunUntil(() => false, 1f);
        }

        private static string Describe(CustomizationContainerRecordUi record)
        {
            // A hidden price root means owned. Otherwise the coin or video icon picks the unit,
            // and neither icon gives VIP. For example, price text 200 with the coin icon on a
            // picked ring_3 gives "ring_3 (200 coins, picked)".
            string state = record.PriceRoot.activeSelf
                ? (record.CoinIcon.activeSelf ? record.PriceText.text + " coins" : record.VideoIcon.activeSelf ? record.PriceText.text + " videos" : "VIP")
                : "owned";
            return record.StoreId + " (" + state + (record.myToggle.isOn ? ", picked" : "") + ")";
        }

        private static void PrintServer()
        {
            bool done = false;
            // The payment list loads only after the user answers, and done is set in the inner
            // callback. A bank item with state 1 prints as owned and any other prints its
            // watch_video count, such as "ring_2 2 videos".
            UserController.Instance.LoadData().Done((success, user) =>
                PaymentListController.Instance.LoadData().Done((ok, bank) =>
                {
                    Console.WriteLine("  On the server: " + user.coin + " coins, dice " + user.dice + ", ring " + user.ring + ", symbol " + user.symbol
                        + "; bank: " + string.Join(", ", bank.bankItems.Select(b => b.item_store_id + (b.state == 1 ? " owned" : " " + b.watch_video + " videos"))));
                    done = true;
                }));
            Host.RunUntil(() => done, 10f);
        }
    }
}
