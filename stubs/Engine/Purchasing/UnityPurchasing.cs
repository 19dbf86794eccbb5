// Stand-in for Unity IAP's framework (UnityEngine.Purchasing): the configuration, UnityPurchasing.Initialize and the purchasing manager that drives the store a module registered and reports to the listener.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        /// <summary>
        /// Only InitiatePurchase is offered; Unity's controller also gives the product collection
        /// and ConfirmPendingPurchase, which this stub lacks for purchases the listener leaves
        /// Pending.
        /// </summary>
        void InitiatePurchase(string productId, string payload);
    }

    /// <summary>
    /// Has no GetExtension, unlike Unity's, so no store extension can be fetched through it.
    /// </summary>
    public interface IExtensionProvider { }

    public class ConfigurationBuilder : IPurchasingBinder
    {
        internal IStore Store;
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            var builder = new ConfigurationBuilder();
            first.Configure(builder);
            foreach (IPurchasingModule module in rest) module.Configure(builder);
            return builder;
        }

        // The first module to register a store supplies it, as in Unity.
        void IPurchasingBinder.RegisterStore(string name, IStore store) => Store = Store ?? store;

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Runs at once on the caller's thread: the store's Initialize and RetrieveProducts are
            // called before this returns, so the listener may hear OnInitialized or
            // OnInitializeFailed inside this call, whereas Unity's initialization reports back
            // later.
            new PurchasingManager(builder.Store, listener, builder.Products).Initialize();
        }
    }

    internal class PurchasingManager : IStoreCallback, IStoreController, IExtensionProvider
    {
        private readonly IStore store;
        private readonly IStoreListener listener;
        private readonly List<Product> products;
        private readonly HashSet<string> finished = new HashSet<string>();
        private bool initialized;

        internal PurchasingManager(IStore store, IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.store = store;
            this.listener = listener;
            products = definitions.Select(d => new Product(d)).ToList();
        }

        internal void Initialize()
        {
            store.Initialize(this);
            store.RetrieveProducts(new ReadOnlyCollection<ProductDefinition>(products.Select(p => p.definition).ToList()));
        }

        private Product Find(string storeSpecificId) => products.FirstOrDefault(p => p.definition.storeSpecificId == storeSpecificId);

        public void OnSetupFailed(InitializationFailureReason reason)
        {
            if (!initialized) listener.OnInitializeFailed(reason);
        }

        public void OnProductsRetrieved(List<ProductDescription> descriptions)
        {
            foreach (ProductDescription d in descriptions)
            {
                Product p = Find(d.storeSpecificId);
                if (p == null) continue;
                p.metadata = d.metadata;
                p.receipt = d.receipt;
                p.transactionID = d.transactionId;
                p.availableToPurchase = true;
            }
            if (initialized) return;
            if (!products.Any(p => p.availableToPurchase))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            initialized = true;
            listener.OnInitialized(this, this);
            // Owned purchases that were never finished are delivered again.
            foreach (Product p in products.Where(p => p.hasReceipt && !finished.Contains(p.transactionID))) Process(p);
        }

        public void InitiatePurchase(string productId, string payload)
        {
            Product p = products.FirstOrDefault(x => x.definition.id == productId);
            if (p == null)
            {
                Debug.LogError("Unable to purchase unknown product with id: " + productId);
                return;
            }
            if (!p.availableToPurchase)
            {
                listener.OnPurchaseFailed(p, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            store.Purchase(p.definition, payload);
        }

        public void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier)
        {
            Product p = Find(storeSpecificId);
            if (p == null) return;
            p.receipt = receipt;
            p.transactionID = transactionIdentifier;
            Process(p);
        }

        private void Process(Product p)
        {
            if (listener.ProcessPurchase(new PurchaseEventArgs(p)) != PurchaseProcessingResult.Complete) return;
            finished.Add(p.transactionID);
            store.FinishTransaction(p.definition, p.transactionID);
        }

        public void OnPurchaseFailed(PurchaseFailureDescription desc)
        {
            Product p = Find(desc.productId);
            if (p != null) listener.OnPurchaseFailed(p, desc.reason);
        }
    }
}
