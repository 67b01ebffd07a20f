// Stand-in for Unity Purchasing (the app store): it initializes with the products the game configures and
// answers every purchase unpaid (OnPurchaseFailed). Only a test's own call to Store.PayForTests makes it pay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>> {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata {
        public decimal localizedPrice { get; internal set; }
    }

    public class Product {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Every product reports itself purchasable here, whatever the store holds.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder {
        internal List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            products.Add(new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs.Select(kv => kv.Value).FirstOrDefault() ?? id });
            return this;
        }
    }

    public static class UnityPurchasing {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products)
                store.products.all.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPrice = 0.99m } });
            Store.current = store;
            // OnInitialized is called synchronously inside Initialize here, while Unity reports
            // initialization later through the listener.
            listener.OnInitialized(store, store);
        }
    }

    public class Store : IStoreController, IExtensionProvider {
        public static Store current;
        static bool pays;
        readonly IStoreListener listener;
        internal ProductCollection products = new ProductCollection();
        public List<string> requested = new List<string>();
        internal Store(IStoreListener listener) { this.listener = listener; }
        ProductCollection IStoreController.products => products;

        // For tests only: makes the following purchases pay.
        public static void PayForTests(bool pay) => pays = pay;

        public void InitiatePurchase(Product product) {
            requested.Add(product.definition.id);
            // The result ProcessPurchase returns is ignored, so a Pending purchase is never
            // completed or kept.
            if (pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// This always gives null, so callers such as those asking for IAppleExtensions get no
        /// object to call RestoreTransactions on.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension => default(T);
    }
}
