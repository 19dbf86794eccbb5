/*
 * Implements a Unity IAP store on top of a CafeBazaar MonoBehaviour component. The constructor
 * creates a hidden, persistent host object. It then loads the store public key through reflection
 * from a generated CafeBazaarTangle type. Initialize must run first because it stores the
 * IStoreCallback that every later result goes to. Purchase and RetrieveProducts each replace a
 * single event handler on the component before sending their request. The handler turns the
 * component's StoreResponse into success or failure calls on the IStoreCallback. FinishTransaction
 * consumes consumable products only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace ZenvoTor.IAP.CafeBazaar
{
    public class CafeBazaarStore : AbstractStore
    {
        /// <summary>
        /// Set in Initialize; Purchase and RetrieveProducts report through it, so Initialize must
        /// run before them.
        /// </summary>
        private IStoreCallback storeCallback;
        public CafeBazaar cafeBazaar;

        public CafeBazaarStore()
        {
            var obj = new GameObject("CafeBazaarHandle");
            // HideAndDontSave together with DontDestroyOnLoad keeps the handle hidden and alive
            // across scene changes.
            obj.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(obj);
            cafeBazaar = obj.AddComponent<CafeBazaar>();

            // The type is looked up by name in the firstpass assembly. If it is missing or not
            // populated, publicKey stays empty and Initialize reports AppNotKnown.
            Type type = Type.GetType("UnityEngine.Purchasing.Security.CafeBazaarTangle, Assembly-CSharp-firstpass");
            if (type != null && (bool)type.GetField("IsPopulated").GetValue(null))
            {
                // The key bytes returned by Data() are stored as a Base64 string.
                cafeBazaar.publicKey = Convert.ToBase64String((byte[])type.GetMethod("Data").Invoke(null, null));
            }
            else
            {
                Debug.LogException(new Exception("CafeBazaarTangle calss is not find or it is not Populated. please crate it from Window->Unity IAP->CafeBazaar Public Key Obfuscator"));
            }
        }

        public override void FinishTransaction(ProductDefinition product, string transactionId)
        {
            // Non-consumable purchases are not consumed, so they stay owned.
            if (product.type == ProductType.Consumable)
            {
                cafeBazaar.ConsumePurchase(transactionId);
            }
        }

        public override void Initialize(IStoreCallback callback)
        {
            storeCallback = callback;
            if (String.IsNullOrEmpty(cafeBazaar.publicKey))
            {
                storeCallback.OnSetupFailed(InitializationFailureReason.AppNotKnown);
            }
            else
            {
                cafeBazaar.Init();
            }
        }

        public override void Purchase(ProductDefinition product, string developerPayload)
        {
            // Assigning replaces any earlier handler, so failures are reported with the product of
            // the most recent Purchase call.
            cafeBazaar.OnPurchaseItemEvent = purchaseData =>
            {
                if (String.IsNullOrEmpty(purchaseData.Error))
                {
                    storeCallback.OnPurchaseSucceeded(purchaseData.responce.productId, JsonUtility.ToJson(purchaseData.responce), purchaseData.responce.purchaseToken);
                }
                else
                {
                    // Stays Unknown when Error is not the name of a BazaarResponceCode or is a
                    // code not listed below. The empty catch absorbs the parse failure. For
                    // example, "BILLING_RESPONSE_RESULT_USER_CANCELED" maps to UserCancelled.
                    var failtype = PurchaseFailureReason.Unknown;

                    try
                    {
                        var error = (BazaarResponceCode)Enum.Parse(typeof(BazaarResponceCode), purchaseData.Error);

                        switch (error)
                        {
                            case BazaarResponceCode.BILLING_RESPONSE_RESULT_USER_CANCELED:
                                failtype = PurchaseFailureReason.UserCancelled;
                                break;
                            case BazaarResponceCode.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE:
                                failtype = PurchaseFailureReason.PurchasingUnavailable;
                                break;
                            case BazaarResponceCode.BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE:
                                failtype = PurchaseFailureReason.ProductUnavailable;
                                break;
                            case BazaarResponceCode.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED:
                                failtype = PurchaseFailureReason.ExistingPurchasePending;
                                break;
                        }
                    }
                    catch
                    {
                    }

                    // Checked after the switch, so a signature verification failure overrides any
                    // other mapping.
                    if (purchaseData.Error == CafeBazaar.signVerficationFailed)
                    {
                        failtype = PurchaseFailureReason.SignatureInvalid;
                    }

                    storeCallback.OnPurchaseFailed(new PurchaseFailureDescription(product.storeSpecificId, failtype, purchaseData.Error));
                }
            };

            cafeBazaar.PurchaseItem(product.storeSpecificId, developerPayload);
        }

        public override void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
        {
            // An empty product list fails setup with NoProductsAvailable without querying the
            // store.
            if (products == null || products.Count > 0)
            {
                cafeBazaar.OnGetItemDetailsEvent = details =>
                {
                    if (String.IsNullOrEmpty(details.Error))
                    {
                        if (details.responce != null && details.responce.Length > 0)
                        {
                            var productDescriptions = new ProductDescription[details.responce.Length];

                            for (int i = 0; i < details.responce.Length; i++)
                            {
                                // The price text is shown as given, the currency is fixed as IRR,
                                // and the decimal price comes from NumberHelper.GetNumbers applied
                                // to that text. When the item has a purchase, its ToString()
                                // becomes the receipt and its purchaseToken the transaction id;
                                // otherwise both are null. The product type comes from the
                                // requested definition with the same storeSpecificId.
                                productDescriptions[i] = new ProductDescription(
                                    details.responce[i].details.productId,
                                    new ProductMetadata(
                                        details.responce[i].details.price,
                                        details.responce[i].details.title,
                                        details.responce[i].details.description,
"IRR",
(decimal)NumberHelper.GetNumbers(details.responce[i].details.price)
),
									details.responce[i].purchase != null ? details.responce[i].purchase.ToString() : null,
									details.responce[i].purchase != null ? details.responce[i].purchase.purchaseToken : null,
                                    products.First(q => q.storeSpecificId == details.responce[i].details.productId).type
                                );
                            }

                            storeCallback.OnProductsRetrieved(new List<ProductDescription>(productDescriptions));
                        }
                        else
                        {
                            // A successful reply with no items is treated as no products
                            // available.
                            storeCallback.OnSetupFailed(InitializationFailureReason.NoProductsAvailable);
                        }
                    }
                    else
                    {
                        // Any error text from the item-details request fails setup as
                        // PurchasingUnavailable.
                        storeCallback.OnSetupFailed(InitializationFailureReason.PurchasingUnavailable);
                    }
                };

                cafeBazaar.GetItemDetails(products.Select(q => q.storeSpecificId).ToArray());
            }
            else
            {
                storeCallback.OnSetupFailed(InitializationFailureReason.NoProductsAvailable);
            }
        }

        /// <summary>
        /// Parses a receipt as PurchaseData JSON and returns its purchaseToken.
        /// </summary>
        private string GetTransactionId(string receipt)
        {
            var json = JsonUtility.FromJson<PurchaseData>(receipt);
            return json.purchaseToken;
        }
    }

    /// <summary>
    /// Reply from the CafeBazaar component. The store treats a null or empty Error as success and
    /// then reads the payload from responce.
    /// </summary>
    public class StoreResponse<T>
    {
        public string Error;
        public T responce;
    }
}
