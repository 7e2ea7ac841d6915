// Stand-in for Unity IAP (UnityEngine.Purchasing, .Security): initializes with the builder's products; a purchase answers unpaid unless a test sets UnityPurchasing.testPaid; no receipt ever validates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined, UserCancelled }
    public enum InitializationFailureReason { NoProductsAvailable }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    // Store-specific product ids: { id, storeName }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        internal string For(string store, string fallback) { return byStore.TryGetValue(store, out string id) ? id : fallback; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The module argument is ignored here, while in Unity IAP it decides which store the
        /// products go to.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay entry of storeIDs is used, whatever platform runs, while Unity
            // IAP picks the id for the store actually in use and falls back to id likewise.
            string storeId = storeIDs == null ? id : storeIDs.For(GooglePlay.Name, id);
            products.Add(new ProductDefinition { id = id, storeSpecificId = storeId, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // TEST HOOK: only a test sets this. When true, a purchase comes back paid (ProcessPurchase
        // with a receipt) instead of declined. The receipt still fails CrossPlatformValidator.
        public static bool testPaid;

        // Prices have no store to come from: product n (0-based, in AddProduct order) costs n + 0.99 USD.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var list = new Product[builder.products.Count];
            for (int i = 0; i < list.Length; i++)
            {
                decimal price = i + 0.99m;
                list[i] = new Product
                {
                    definition = builder.products[i],
                    metadata = new ProductMetadata { localizedPrice = price, isoCurrencyCode = "USD", localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) },
                    availableToPurchase = true,
                };
            }
            var store = new Store(listener, new ProductCollection { all = list });
            // OnInitialized is called before Initialize returns, while Unity IAP reports
            // initialization later, after the store answers.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            int transactions;
            public ProductCollection products { get; private set; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[IAP] purchase " + product.definition.id + " " + product.metadata.localizedPriceString + (testPaid ? ": paid (test)" : ": unpaid"));
                if (!testPaid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"test-" + (++transactions)
                    + "\",\"ProductId\":\"" + product.definition.storeSpecificId + "\",\"Payload\":\"\"}";
                // The result of ProcessPurchase is ignored, so Pending keeps nothing open here,
                // while Unity IAP holds a pending purchase and delivers it again until
                // ConfirmPendingPurchase is called.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

            // Nothing was ever bought here, so a restore finds nothing and finishes.
            public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
    }

    // No store key is held here.
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    // Without the stores' keys no receipt signature can be verified, so every receipt is refused.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appId) { }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            throw new IAPSecurityException("Receipt cannot be verified: no store key is available.");
        }
    }
}
