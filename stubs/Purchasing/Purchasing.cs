// Stand-in for Unity IAP: the store answers every purchase unpaid unless a test made the next one paid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IGooglePlayConfiguration { void SetPublicKey(string key); }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>Store-specific product ids, by store name.</summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, string store) { ids[store] = id; }

        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class ProductMetadata { public string localizedPriceString = ""; }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true, hasReceipt;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public T Configure<T>() => (T)(object)this;

        public void SetPublicKey(string key) { }

        /// <summary>The store-specific id is the one given for the current platform's store, else the id.</summary>
        public void AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var store = Application.platform == RuntimePlatform.Android ? GooglePlay.Name
                : Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? AppleAppStore.Name : "";
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeIDs.ids.GetValueOrDefault(store, id) } });
        }
    }

    public static class UnityPurchasing
    {
        static readonly Dictionary<string, string> paid = new Dictionary<string, string>();

        /// <summary>The store's price list, by product id, as the host gives it.</summary>
        public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

        /// <summary>Test hook: the next purchase of this product is paid and carries this receipt.</summary>
        public static void MakeNextPurchasePaid(string productId, string receipt) { paid[productId] = receipt; }

        /// <summary>Reports OnInitialized at once with the builder's products, priced from the price list.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            foreach (var p in builder.products.all) p.metadata.localizedPriceString = prices.GetValueOrDefault(p.definition.id, "");
            var store = new Store { listener = listener, products = builder.products };
            // Unity IAP reports initialization asynchronously and may report a failure instead;
            // here OnInitialized always runs inside Initialize, before it returns.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public T GetExtension<T>() => (T)(object)this;

            /// <summary>Answers at once: unpaid (OnPurchaseFailed), or paid with the test's receipt (ProcessPurchase).</summary>
            public void InitiatePurchase(Product product)
            {
                // Unity IAP answers a purchase later, through the store's own dialog. Here the
                // listener is called before InitiatePurchase returns, and the paid mark is used up
                // by this one purchase.
                if (!paid.Remove(product.definition.id, out var receipt))
                {
                    Debug.Log("Store: purchase of " + product.definition.storeSpecificId + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Debug.Log("Store: purchase of " + product.definition.storeSpecificId + " paid");
                product.hasReceipt = true;
                product.receipt = receipt;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Nothing is ever restored here, and the callback gets true at once. Unity IAP on
                // Apple first replays ProcessPurchase for each earlier non-consumable purchase.
                Debug.Log("Store: restore finished, nothing to restore");
                callback(true);
            }
        }
    }
}
