/*
 * Checks the CafeBazaar purchasing code when no billing service is bound. In the tester scene,
 * setup logs AppNotKnown and its button adds no log. The store object, used directly, reports
 * setup failures and refuses a purchase. StoreRecorder keeps the store callbacks so their order
 * and messages can be asserted.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Example;
using StandIn;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Xunit;
using ZenvoTor.IAP.CafeBazaar;

namespace Tests
{
    public class IapTests
    {
        private class StoreRecorder : IStoreCallback
        {
            public readonly List<InitializationFailureReason> SetupFailures = new List<InitializationFailureReason>();
            public readonly List<PurchaseFailureDescription> PurchaseFailures = new List<PurchaseFailureDescription>();

            public void OnSetupFailed(InitializationFailureReason reason) => SetupFailures.Add(reason);
            public void OnProductsRetrieved(List<ProductDescription> products) { }
            public void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier) { }
            public void OnPurchaseFailed(PurchaseFailureDescription desc) => PurchaseFailures.Add(desc);
        }

        private static readonly ProductDefinition TestItem = new ProductDefinition("test_item", "test_item", ProductType.Consumable);

        [Fact]
        public void CafeTesterSetupFailsWithAppNotKnownAndItsButtonStartsNoPurchase()
        {
            GameRecorder.ResetEngine();
            IapFlow.Build();
            Host.Frames(3);

            // The first log is the tester's setup failure. The log count is kept so the test can
            // show that the tap adds nothing.
            Assert.Equal("CafeTester.OnInitializeFailed() called AppNotKnown", Host.Logs[0]);
            int logs = Host.Logs.Count;
            Assert.True(Host.TapGui("button"));
            Host.Frames(3);
            Assert.False(CafeBazaar.Instance.IsInitialized());
            Assert.Equal(logs, Host.Logs.Count);
        }

        [Fact]
        public void StoreCallsBeforeBillingIsBoundFail()
        {
            GameRecorder.ResetEngine();
            var store = new CafeBazaarStore();
            var recorder = new StoreRecorder();
            store.Initialize(recorder);
            store.RetrieveProducts(new ReadOnlyCollection<ProductDefinition>(new[] { TestItem }));
            Host.Frames(2);

            // After two frames, exactly two setup failures are recorded, in this order.
            Assert.Equal(new[] { InitializationFailureReason.AppNotKnown, InitializationFailureReason.PurchasingUnavailable }, recorder.SetupFailures);
            store.Purchase(TestItem, "payload");
            // The purchase fails without any frames being run, and Single requires exactly one
            // failure.
            Assert.Equal("BILLING_RESPONSE_RESULT_SERVICE_UNAVAILABLE", recorder.PurchaseFailures.Single().message);
        }
    }
}
