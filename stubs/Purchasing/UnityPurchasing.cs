// Stand-in for Unity IAP (UnityEngine.Purchasing). This is a billing stand-in that answers unpaid:
// no store exists here; Initialize answers OnInitialized with the configured products at made-up
// prices, and every purchase fails as unpaid (OnPurchaseFailed, PaymentDeclined) unless a test has
// called UnityPurchasing.PayNextPurchaseForTest() just before. Nothing else may call that switch.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
        public string localizedTitle;
        public string localizedDescription;
        public string isoCurrencyCode;
        public decimal localizedPrice;

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal price)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            localizedPrice = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
        public string transactionID;

        public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> list = new List<Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            list.AddRange(products);
        }

        // The product with that id, or null.
        public Product WithID(string id)
        {
            return list.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    /// <summary>
    /// Empty in this stub, whereas Unity's IExtensionProvider offers GetExtension&lt;T&gt; for
    /// store-specific extensions.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        // Stand-in only: the made-up price in USD of every product.
        public const decimal DefaultPrice = 0.99m;

        internal readonly List<Product> products = new List<Product>();

        /// <summary>
        /// The modules are ignored here, unlike Unity, where they pick the stores the builder
        /// configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.definition.id == id);
            string priceString = "$" + DefaultPrice.ToString("0.00", CultureInfo.InvariantCulture);
            // Each product gets a fixed 0.99 USD price and its id as title and description here,
            // where Unity fills metadata from the store's answer after initializing.
            ProductMetadata meta = new ProductMetadata(priceString, id, id, "USD", DefaultPrice);
            products.Add(new Product(new ProductDefinition(id, type), meta, true));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static int paidPurchases;

        // Test-only: the next purchase is paid (ProcessPurchase) instead of failing as unpaid.
        // Only a test's own call may use this; no start, setting or game code does.
        public static void PayNextPurchaseForTest()
        {
            paidPurchases++;
        }

        // Answers at once: OnInitialized with the configured products, or OnInitializeFailed
        // (NoProductsAvailable) when there are none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // Unity calls the listener asynchronously once the store replies; this stub calls it
            // before Initialize returns.
            listener.OnInitialized(new Controller(listener, builder.products), new Extensions());
        }

        class Extensions : IExtensionProvider
        {
        }

        class Controller : IStoreController
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection;
            int transactions;

            public Controller(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                collection = new ProductCollection(products);
            }

            public ProductCollection products
            {
                get
                {
                    return collection;
                }
            }

            // Answers at once: unpaid (PaymentDeclined) unless a test paid for it.
            public void InitiatePurchase(string productId)
            {
                Product product = collection.WithID(productId);
                if (product == null || !product.availableToPurchase)
                {
                    Product unknown = product ?? new Product(new ProductDefinition(productId, ProductType.Consumable), null, false);
                    listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (paidPurchases > 0)
                {
                    paidPurchases--;
                    transactions++;
                    product.transactionID = "stand-in-" + transactions;
                    // The returned result is ignored in this stub; in Unity, Pending keeps the
                    // transaction open until ConfirmPendingPurchase is called.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
