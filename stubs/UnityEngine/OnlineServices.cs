// Stand-ins for Unity's ad, analytics and billing services (not their code). Nothing leaves this machine:
// the ad is ready and ends as `result` says; analytics records the event; the store answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;
        /// <summary>
        /// Unity Ads reports whether the placement has an ad loaded; this stub always says true.
        /// </summary>
        public static bool IsReady(string placementId) => true;
        /// <summary>
        /// Unity calls resultCallback after the ad closes; here it runs at once with the static
        /// result.
        /// </summary>
        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();
        /// <summary>
        /// eventData is ignored and nothing is sent, unlike Unity's CustomEvent.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) => events.Add(customEventName);
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance() => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition { id = id, type = type }); return this; }
    }

    public static class UnityPurchasing
    {
        static Store store;

        // Initializes at once with the products asked for.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            // Every product gets a fixed price string, where Unity takes it from the store.
            foreach (ProductDefinition d in builder.definitions)
                store.products.all.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$0.99" } });
            listener.OnInitialized(store);
        }

        // Only a test's own call pays for a product.
        public static void Pay(string productId)
            => store.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = store.products.WithID(productId) });

        class Store : IStoreController
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(string productId) => listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
