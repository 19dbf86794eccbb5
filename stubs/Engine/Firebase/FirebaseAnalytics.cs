// Stand-in for Firebase Analytics: each event is logged and kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string EventSelectContent = "select_content";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventLogin = "login";
        public const string EventShare = "share";
        public const string ParameterMedium = "medium";
        public const string ParameterCampaign = "campaign";
        public const string ParameterItemName = "item_name";
        public const string ParameterValue = "value";
        public const string ParameterPrice = "price";
        public const string ParameterQuantity = "quantity";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string ParameterItemId = "item_id";
        public const string ParameterCurrency = "currency";
        public const string ParameterTransactionId = "transaction_id";
        public const string ParameterContentType = "content_type";
        public const string ParameterMethod = "method";

        internal static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        /// <summary>
        /// This stub sends nothing: it writes the event to the console and keeps it in Events,
        /// unlike Firebase, which queues it for upload.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = name + string.Concat(parameters.Select(p => " " + p.Name + "=" + p.Value));
            Events.Add(line);
            Debug.Log("FirebaseAnalytics: " + line);
        }
    }
}
