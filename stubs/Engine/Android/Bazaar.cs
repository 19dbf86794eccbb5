// Stand-in for the Bazaar store app on the device: its in-app billing service, login check service, login screen, buy screen and rating page. Nobody pays at the buy screen unless a test's own call says so.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace StandIn
{
    public static class Bazaar
    {
        internal const string Package = "com.farsitel.bazaar";

        /// <summary>The products the developer listed in the store: sku to title and price.</summary>
        public static readonly Dictionary<string, (string title, string price)> Products = new Dictionary<string, (string, string)>();

        /// <summary>Whether the player is signed in to the store; its login screen signs in.</summary>
        internal static bool LoggedIn;

        /// <summary>For tests only: the player pays at the next buy screen for this sku.</summary>
        public static string PaysFor { get; set; }

        /// <summary>The links of the store's rating pages that apps opened, e.g. bazaar://details?id=app.</summary>
        public static readonly List<string> RatingPagesOpened = new List<string>();

        internal static readonly List<(string sku, string token, string data)> Owned = new List<(string, string, string)>();

        internal static void Reset()
        {
            Products.Clear();
            LoggedIn = false;
            PaysFor = null;
            Owned.Clear();
            RatingPagesOpened.Clear();
        }
    }
}

namespace StandIn.Android
{
    /// <summary>The store's in-app billing service (API 3), bound by its intent.</summary>
    internal class BazaarBilling : JavaObject
    {
        private static Bundle Reply(int code)
        {
            var bundle = new Bundle();
            bundle.Values["RESPONSE_CODE"] = code;
            return bundle;
        }

        private static ArrayList List(IEnumerable<string> items)
        {
            var list = new ArrayList();
            list.Items.AddRange(items);
            return list;
        }

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "isBillingSupported":
                    return (int)args[0] >= 3 && (string)args[2] == "inapp" ? 0 : 3;
                case "getSkuDetails":
                    var details = Reply(0);
                    var skus = ((ArrayList)((Bundle)args[3]).Values["ITEM_ID_LIST"]).Items.Cast<string>();
                    details.Values["DETAILS_LIST"] = List(skus.Where(Bazaar.Products.ContainsKey).Select(id => JsonConvert.SerializeObject(new
                    {
                        productId = id, type = "inapp", price = Bazaar.Products[id].price, title = Bazaar.Products[id].title, description = "",
                    })));
                    return details;
                case "getBuyIntent":
                    string package = (string)args[1], sku = (string)args[2], payload = (string)args[4];
                    if (!Bazaar.Products.ContainsKey(sku)) return Reply(4);
                    if (Bazaar.Owned.Any(o => o.sku == sku)) return Reply(7);
                    var buy = Reply(0);
                    buy.Values["BUY_INTENT"] = new PendingIntent(() => BuyScreen(package, sku, payload));
                    return buy;
                case "getPurchases":
                    var owned = Reply(0);
                    owned.Values["INAPP_PURCHASE_ITEM_LIST"] = List(Bazaar.Owned.Select(o => o.sku));
                    owned.Values["INAPP_PURCHASE_DATA_LIST"] = List(Bazaar.Owned.Select(o => o.data));
                    // The store signs with the developer's private key, which no stand-in holds.
                    owned.Values["INAPP_DATA_SIGNATURE_LIST"] = List(Bazaar.Owned.Select(o => ""));
                    return owned;
                case "consumePurchase":
                    return Bazaar.Owned.RemoveAll(o => o.token == (string)args[2]) > 0 ? 0 : 8;
            }
            return base.Call(method, args);
        }

        /// <summary>The player leaves the buy screen without paying, unless a test said they pay.</summary>
        private static void BuyScreen(string package, string sku, string payload)
        {
            if (Bazaar.PaysFor != sku) return;
            Bazaar.PaysFor = null;
            string token = Guid.NewGuid().ToString("N");
            Bazaar.Owned.Add((sku, token, JsonConvert.SerializeObject(new
            {
                orderId = token.Substring(0, 16), packageName = package, productId = sku, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0, developerPayload = payload, purchaseToken = token,
            })));
        }
    }

    internal class BazaarLoginCheck : JavaObject
    {
        public override object Call(string method, object[] args) => method == "isLoggedIn" ? Bazaar.LoggedIn : base.Call(method, args);
    }
}
