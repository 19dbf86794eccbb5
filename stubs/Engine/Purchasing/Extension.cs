// Stand-in for Unity IAP's store extension API (UnityEngine.Purchasing.Extension): modules register a store; the framework drives it through IStore and hears back through IStoreCallback.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Purchasing.Extension
{
    public interface IStore
    {
        void Initialize(IStoreCallback callback);
        void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products);
        void Purchase(ProductDefinition product, string developerPayload);
        void FinishTransaction(ProductDefinition product, string transactionId);
    }

    public abstract class AbstractStore : IStore
    {
        public abstract void Initialize(IStoreCallback callback);
        public abstract void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products);
        public abstract void Purchase(ProductDefinition product, string developerPayload);
        public abstract void FinishTransaction(ProductDefinition product, string transactionId);
    }

    public interface IStoreCallback
    {
        void OnSetupFailed(InitializationFailureReason reason);
        void OnProductsRetrieved(List<ProductDescription> products);
        void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier);
        void OnPurchaseFailed(PurchaseFailureDescription desc);
    }

    public interface IPurchasingBinder
    {
        void RegisterStore(string name, IStore store);
    }

    public interface IPurchasingModule
    {
        void Configure(IPurchasingBinder binder);
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
        protected IPurchasingBinder m_Binder;

        public void Configure(IPurchasingBinder binder)
        {
            m_Binder = binder;
            Configure();
        }

        protected void RegisterStore(string name, IStore store) => m_Binder.RegisterStore(name, store);

        public abstract void Configure();
    }
}
