// Stand-in for Unity IAP (billing). The store initialises with the products asked for, but nothing is paid on
// this machine: every purchase fails as declined, unless a test's own call to TestStore.DeliverNextPurchase
// makes the store deliver one, with the receipt the test gives (the game's receipt check still decides).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }

        public string id { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(IEnumerable<Product> products) { _products = products.ToList(); }

        public Product WithID(string id) => _products.FirstOrDefault(p => p.definition.id == id);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        /// <summary>
        /// The product type is dropped here; in Unity IAP it is kept on the product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized runs before Initialize returns; Unity IAP reports initialisation later,
        /// after the store answers.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store(listener, builder.Products.Select(d => new Product(d))), new Extensions());

        private class Extensions : IExtensionProvider { }

        private class Store : IStoreController
        {
            private readonly IStoreListener _listener;

            public Store(IStoreListener listener, IEnumerable<Product> products)
            {
                _listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

            public void InitiatePurchase(Product product)
            {
                if (product == null)
                {
                    return;
                }
                var receipt = TestStore.Take(product.definition.id);
                if (receipt == null)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = receipt;
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }

    // Only a test calls this: the next purchase of the product is delivered with the given receipt.
    public static class TestStore
    {
        private static readonly Dictionary<string, string> _deliveries = new Dictionary<string, string>();

        public static void DeliverNextPurchase(string productId, string receipt) => _deliveries[productId] = receipt;

        internal static string Take(string productId)
        {
            if (!_deliveries.TryGetValue(productId, out var receipt))
            {
                return null;
            }
            _deliveries.Remove(productId);
            return receipt;
        }
    }
}
