/*
 * Test scene component that sets up Unity IAP with CafeBazaarModule and three products when it
 * starts. Its GUI button walks through the gates in order. If the CafeBazaar component is
 * initialized but not logged in, it opens the login window. If it is logged in, it buys test_item
 * once IAP has initialized. ProcessPurchase only logs the purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace ZenvoTor.IAP.CafeBazaar.Test
{
    public class CafeTester : MonoBehaviour, IStoreListener
    {
        bool isInitialized;

        IStoreController controller;
        IExtensionProvider extensions;

        /// <summary>
        /// Drawn by OnGUI; set only when a purchase is tried before IAP has initialized.
        /// </summary>
        string someText = "";

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("CafeTester.OnInitialized() called");
            this.controller = controller;
            this.extensions = extensions;
            isInitialized = true;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            isInitialized = false;
            Debug.Log("CafeTester.OnInitializeFailed() called " + error);
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.Log(i.definition.storeSpecificId + "  " + p);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log(string.Format("{0}\n{1}\n{2}", e.purchasedProduct.transactionID, e.purchasedProduct.hasReceipt, e.purchasedProduct.receipt));
            // Returning Pending leaves the transaction open, so the store's FinishTransaction is
            // not reached from here and consumables stay unconsumed.
            return PurchaseProcessingResult.Pending;
        }

        private void Start()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(new CafeBazaarModule());
            // The ids are passed as storeSpecificId values to CafeBazaarStore.RetrieveProducts,
            // which looks up each returned item's type by them.
            builder.AddProduct("ads_item", ProductType.NonConsumable);
            builder.AddProduct("char_cop_slot", ProductType.Consumable);
            builder.AddProduct("test_item", ProductType.Consumable);

            UnityPurchasing.Initialize(this, builder);
        }

        private void OnGUI()
        {
            GUI.Label(new Rect(0, 0, 500, 500), someText);

            if (GUI.Button(new Rect(200, 200, 200, 200), "button"))
            {
                if (CafeBazaar.Instance.IsInitialized())
                {
                    // A click while logged out opens the login window only; the purchase needs
                    // another click after login.
                    if (!CafeBazaar.Instance.IsLoggedIn())
                    {
                        CafeBazaar.Instance.OpenLoginWindow();
                    }
                    else
                    {
                        if (isInitialized)
                        {
                            // The results arrive through ProcessPurchase or OnPurchaseFailed
                            // above.
                            controller.InitiatePurchase("test_item", "TesterPayload");
                        }
                        else
                        {
                            someText = "Store not Initialized";
                        }
                    }
                }
            }
        }
    }
}
