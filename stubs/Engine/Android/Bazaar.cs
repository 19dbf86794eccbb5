// Stand-in for the Bazaar store app on the device: its in-app billing service, login check service, login screen and rating page. No product is listed, so nobody buys or owns one.
using System.Collections.Generic;

namespace StandIn
{
    public static class Bazaar
    {
        internal const string Package = "com.farsitel.bazaar";

        /// <summary>Whether the player is signed in to the store; its login screen signs in.</summary>
        internal static bool LoggedIn;

        /// <summary>The links of the store's rating pages that apps opened, e.g. bazaar://details?id=app.</summary>
        public static readonly List<string> RatingPagesOpened = new List<string>();

        internal static void Reset()
        {
            LoggedIn = false;
            RatingPagesOpened.Clear();
        }
    }
}

namespace StandIn.Android
{
    /// <summary>The store's in-app billing service (API 3), bound by its intent. The developer's product list can't be had: no product is listed, and nothing is bought or owned.</summary>
    internal class BazaarBilling : JavaObject
    {
        private static Bundle Reply(int code)
        {
            var bundle = new Bundle();
            bundle.Values["RESPONSE_CODE"] = code;
            return bundle;
        }

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "isBillingSupported":
                    return (int)args[0] >= 3 && (string)args[2] == "inapp" ? 0 : 3;
                case "getSkuDetails":
                    var details = Reply(0);
                    details.Values["DETAILS_LIST"] = new ArrayList();
                    return details;
                case "getBuyIntent":
                    return Reply(4);
                case "getPurchases":
                    var owned = Reply(0);
                    owned.Values["INAPP_PURCHASE_DATA_LIST"] = new ArrayList();
                    owned.Values["INAPP_DATA_SIGNATURE_LIST"] = new ArrayList();
                    return owned;
                case "consumePurchase":
                    return 8;
            }
            return base.Call(method, args);
        }
    }

    internal class BazaarLoginCheck : JavaObject
    {
        public override object Call(string method, object[] args) => method == "isLoggedIn" ? Bazaar.LoggedIn : base.Call(method, args);
    }
}
