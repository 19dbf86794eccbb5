/*
 * Works with the Bazaar app on Android through Unity's Java bridge. Awake must run first, because
 * every call goes through the activity it fetches. Init binds the billing and login services
 * asynchronously, and the store calls work only after billing has connected. Item queries answer
 * before returning, through OnGetItemDetailsEvent. A purchase instead opens Bazaar's buy screen
 * and is resolved in OnApplicationFocus, by looking up the pending SKU among the owned purchases,
 * each of which is checked against publicKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace ZenvoTor.IAP.CafeBazaar
{
    /// <summary>
    /// Bridge to the Bazaar store app: binds its in-app billing and login check services and
    /// answers the store adapter through the two result delegates. Purchases are trusted only when
    /// their signature verifies with publicKey.
    /// </summary>
    public class CafeBazaar : MonoBehaviour
    {
        public const string signVerficationFailed = "SIGNATURE_VERIFICATION_FAILED";
        private const string BazaarPackage = "com.farsitel.bazaar";
        private const int ApiVersion = 3;

        public static CafeBazaar Instance { get; private set; }

        public string publicKey { get; set; }
        public Action<StoreResponse<PurchaseData>> OnPurchaseItemEvent;
        public Action<StoreResponse<InventoryItem[]>> OnGetItemDetailsEvent;

        private AndroidJavaObject activity;
        private string packageName;
        /// <summary>
        /// Non-null only while the billing service is connected and reports in-app support;
        /// IsInitialized tests exactly this.
        /// </summary>
        private AndroidJavaObject billing;
        private AndroidJavaObject loginCheck;
        /// <summary>
        /// SKU of the buy screen that is now open; OnApplicationFocus takes it and clears it.
        /// </summary>
        private string pendingSku;

        private void Awake()
        {
            Instance = this;
            activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            packageName = activity.Call<string>("getPackageName");
        }

        public void Init()
        {
            // This callback runs on connect and on disconnect. billing is kept only if
            // isBillingSupported returns 0 for in-app items at API version 3, so a disconnect or
            // an unsupported store leaves it null.
            Bind("ir.cafebazaar.pardakht.InAppBillingService.BIND", "com.android.vending.billing.IInAppBillingService$Stub", service =>
                billing = service != null && service.Call<int>("isBillingSupported", ApiVersion, packageName, "inapp") == 0 ? service : null);
            Bind("com.farsitel.bazaar.service.LoginCheckService.BIND", "com.farsitel.bazaar.ILoginCheckService$Stub", service => loginCheck = service);
        }

        public bool IsInitialized()
        {
            return billing != null;
        }

        public bool IsLoggedIn()
        {
            return loginCheck != null && loginCheck.Call<bool>("isLoggedIn");
        }

        public void OpenLoginWindow()
        {
            activity.Call("startActivity", new AndroidJavaObject("android.content.Intent", "com.farsitel.bazaar.LOGIN").Call<AndroidJavaObject>("setPackage", BazaarPackage));
        }

        public void GetItemDetails(string[] skus)
        {
            var reply = new StoreResponse<InventoryItem[]>();
            if (!IsInitialized())
            {
                reply.Error = BazaarResponceCode.BILLING_RESPONSE_RESULT_SERVICE_UNAVAILABLE.ToString();
            }
            else
            {
                var list = new AndroidJavaObject("java.util.ArrayList");
                foreach (string sku in skus)
                {
                    list.Call<bool>("add", sku);
                }
                var query = new AndroidJavaObject("android.os.Bundle");
                query.Call("putStringArrayList", "ITEM_ID_LIST", list);
                AndroidJavaObject details = billing.Call<AndroidJavaObject>("getSkuDetails", ApiVersion, packageName, "inapp", query);
                reply.Error = Error(details);
                if (reply.Error == null)
                {
                    // Ownership is read only after the details call succeeds; if that read fails,
                    // reply.Error is set but the items are still listed, each with a null
                    // purchase.
                    List<PurchaseData> owned = OwnedPurchases(out reply.Error);
                    // Each details JSON becomes a SkuDetails, paired with the first owned purchase
                    // that has the same productId, or with null if there is none.
                    reply.responce = Strings(details, "DETAILS_LIST").Select(json => JsonUtility.FromJson<SkuDetails>(json))
                        .Select(d => new InventoryItem { details = d, purchase = owned.FirstOrDefault(p => p.productId == d.productId) }).ToArray();
                }
            }
            // The event fires on every path, with Error or responce filled, before the method
            // returns.
            OnGetItemDetailsEvent?.Invoke(reply);
        }

        public void PurchaseItem(string sku, string payload)
        {
            if (!IsInitialized())
            {
                OnPurchaseItemEvent?.Invoke(new StoreResponse<PurchaseData> { Error = BazaarResponceCode.BILLING_RESPONSE_RESULT_SERVICE_UNAVAILABLE.ToString() });
                return;
            }
            AndroidJavaObject buy = billing.Call<AndroidJavaObject>("getBuyIntent", ApiVersion, packageName, sku, "inapp", payload);
            string error = Error(buy);
            if (error != null)
            {
                OnPurchaseItemEvent?.Invoke(new StoreResponse<PurchaseData> { Error = error });
                return;
            }
            // Set before the buy screen launches so the focus change it causes finds it; the
            // result is reported from OnApplicationFocus, not here.
            pendingSku = sku;
            activity.Call("startIntentSender", buy.Call<AndroidJavaObject>("getParcelable", "BUY_INTENT").Call<AndroidJavaObject>("getIntentSender"), null, 0, 0, 0);
        }

        public void ConsumePurchase(string token)
        {
            if (IsInitialized())
            {
                billing.Call<int>("consumePurchase", ApiVersion, packageName, token);
            }
        }

        // The buy screen has closed when the game has focus again: what the player now owns tells
        // whether they paid.
        private void OnApplicationFocus(bool focus)
        {
            if (!focus || pendingSku == null)
            {
                return;
            }
            string sku = pendingSku;
            // Cleared before the lookup so a second focus gain does not report the same purchase
            // again.
            pendingSku = null;
            var reply = new StoreResponse<PurchaseData>();
            reply.responce = OwnedPurchases(out reply.Error).FirstOrDefault(p => p.productId == sku);
            // With no error and no owned purchase of this SKU, the purchase counts as canceled by
            // the player.
            if (reply.Error == null && reply.responce == null)
            {
                reply.Error = BazaarResponceCode.BILLING_RESPONSE_RESULT_USER_CANCELED.ToString();
            }
            OnPurchaseItemEvent?.Invoke(reply);
        }

        private List<PurchaseData> OwnedPurchases(out string error)
        {
            AndroidJavaObject owned = billing.Call<AndroidJavaObject>("getPurchases", ApiVersion, packageName, "inapp", null);
            error = Error(owned);
            var purchases = new List<PurchaseData>();
            if (error != null)
            {
                return purchases;
            }
            // The two lists are parallel: signature i signs data entry i.
            List<string> data = Strings(owned, "INAPP_PURCHASE_DATA_LIST");
            List<string> signatures = Strings(owned, "INAPP_DATA_SIGNATURE_LIST");
            for (int i = 0; i < data.Count; i++)
            {
                // A single failed check discards every purchase, not just that one, and reports
                // signVerficationFailed.
                if (!Verify(data[i], signatures[i]))
                {
                    error = signVerficationFailed;
                    return new List<PurchaseData>();
                }
                purchases.Add(JsonUtility.FromJson<PurchaseData>(data[i]));
            }
            return purchases;
        }

        private bool Verify(string data, string signature)
        {
            try
            {
                using (RSA rsa = RSA.Create())
                {
                    // publicKey must be a Base64 DER SubjectPublicKeyInfo; a null or malformed
                    // key, or a malformed signature, throws and is caught below, so with a bad key
                    // every purchase fails verification.
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
                    // The signature is RSA PKCS#1 v1.5 over the SHA-1 hash of the UTF-8 bytes of
                    // the purchase JSON as received.
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(data), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Error(AndroidJavaObject bundle)
        {
            // Code 0 means success and maps to null; any other code becomes its BazaarResponceCode
            // name, or its plain number if the enum does not define it.
            int code = bundle.Call<int>("getInt", "RESPONSE_CODE");
            return code == 0 ? null : ((BazaarResponceCode)code).ToString();
        }

        private static List<string> Strings(AndroidJavaObject bundle, string key)
        {
            AndroidJavaObject list = bundle.Call<AndroidJavaObject>("getStringArrayList", key);
            var strings = new List<string>();
            for (int i = 0; i < list.Call<int>("size"); i++)
            {
                strings.Add(list.Call<string>("get", i));
            }
            return strings;
        }

        private void Bind(string action, string stub, Action<AndroidJavaObject> connected)
        {
            // setPackage limits the intent to the Bazaar app, so only its service can answer the
            // bind.
            var intent = new AndroidJavaObject("android.content.Intent", action).Call<AndroidJavaObject>("setPackage", BazaarPackage);
            // Flag 1 is Context.BIND_AUTO_CREATE. The raw binder is turned into the service
            // interface by its Stub's asInterface, and a disconnect passes null on to the
            // callback.
            activity.Call<bool>("bindService", intent, new Connection(binder =>
                connected(binder == null ? null : new AndroidJavaClass(stub).CallStatic<AndroidJavaObject>("asInterface", binder))), 1);
        }

        /// <summary>
        /// Implements Android's ServiceConnection. Unity routes the Java calls to the methods with
        /// the same names, so those names and parameter counts must stay as they are.
        /// </summary>
        private class Connection : AndroidJavaProxy
        {
            private readonly Action<AndroidJavaObject> connected;

            public Connection(Action<AndroidJavaObject> connected) : base("android.content.ServiceConnection")
            {
                this.connected = connected;
            }

            private void onServiceConnected(AndroidJavaObject name, AndroidJavaObject binder)
            {
                connected(binder);
            }

            private void onServiceDisconnected(AndroidJavaObject name)
            {
                connected(null);
            }
        }
    }
}
