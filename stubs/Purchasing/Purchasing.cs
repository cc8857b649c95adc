// Stand-in for Unity IAP (UnityEngine.Purchasing; billing is not rebuilt here): a store that answers unpaid, so every purchase is refused and nothing is granted.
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
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
    }

    public class ProductCollection
    {
        private readonly Product[] _all;

        internal ProductCollection(Product[] all)
        {
            _all = all;
        }

        public Product WithID(string id)
        {
            return Array.Find(_all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance()
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        private static UnpaidStore _store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            _store = new UnpaidStore(listener, builder.Definitions);
            // OnInitialized is called at once, inside Initialize, where Unity IAP calls it later,
            // after reaching the store, or calls OnInitializeFailed instead.
            listener.OnInitialized(_store, _store);
        }

        // TEST ONLY (the host never calls it): the payment of the purchase the store last refused comes through,
        // and the store delivers it to the listener.
        public static void PayPendingPurchaseForTest()
        {
            _store.PayPending();
        }
    }

    internal sealed class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // The prices the store console holds for this game's products.
        private static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
        {
            { "BronzeBox", "$0.99" }, { "SilverBox", "$1.99" }, { "GoldBox", "$3.99" },
            { "Carrots1000", "$0.99" }, { "Carrots5000", "$2.99" }, { "Carrots20000", "$7.99" },
            { "NoAds", "$1.99" }, { "PermanentDoubleCarrots", "$2.99" }
        };

        private readonly IStoreListener _listener;
        private readonly List<Product> _owned = new List<Product>();
        private Product _pending;

        public UnpaidStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            _listener = listener;
            products = new ProductCollection(definitions
                .Where(d => Prices.ContainsKey(d.id))
                .Select(d => new Product(d, new ProductMetadata(Prices[d.id])))
                .ToArray());
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            _pending = products.WithID(productId);
            Debug.Log("Billing: " + productId + " was not paid, purchase refused");
            // Every purchase is refused with PaymentDeclined right away, where the real store
            // shows its purchase dialog and calls ProcessPurchase once payment succeeds.
            _listener.OnPurchaseFailed(_pending, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            // Any requested extension is this store cast to T, so a type the store does not
            // implement throws InvalidCastException; Unity IAP returns the platform's extension
            // object instead.
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Billing: restoring " + _owned.Count + " owned product(s)");
            foreach (var product in _owned)
            {
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            callback(true);
        }

        public void PayPending()
        {
            var product = _pending;
            _pending = null;
            if (product.definition.type == ProductType.NonConsumable)
            {
                _owned.Add(product);
            }
            Debug.Log("Billing: " + product.definition.id + " paid (test)");
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
