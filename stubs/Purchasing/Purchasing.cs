// Stand-in for Unity IAP (Unity's in-app purchasing package, UnityEngine.Purchasing): the product,
// configuration and listener types, and a local store in place of Google Play / the App Store.
//
// Behaviour of the stand-in store:
// - UnityPurchasing.Initialize(listener, builder) initialises with exactly the products added to the
//   builder and calls listener.OnInitialized on the next frame (UnityEngine.Host.Frame). Metadata:
//   localizedPriceString = StandInStore.LocalizedPrices[id] when set, else "$0.99";
//   localizedTitle = id; localizedDescription = ""; isoCurrencyCode = "USD"; localizedPrice = 0.99.
//   An empty product list ends in OnInitializeFailed(NoProductsAvailable).
// - InitiatePurchase ends, on the next frame, in listener.OnPurchaseFailed(product,
//   PaymentDeclined): nothing is ever paid. An unknown product gives ProductUnavailable, a second
//   purchase while one is in flight ExistingPurchasePending.
// - Test hook: StandInStore.PayNextPurchaseForTests() makes the next InitiatePurchase of an
//   available product succeed instead: the product gets a receipt and a transaction id and
//   listener.ProcessPurchase is called (one purchase only). Nothing in the game or the start
//   program calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
            this.type = type;
        }

        public override bool Equals(object obj) { var o = obj as ProductDefinition; return o != null && o.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata() : this("", "", "", "", 0m) { }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly Product[] _products;

        internal ProductCollection(Product[] products) { _products = products; }

        public Product WithID(string id) { return _products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    /// <summary>Marker for store-specific extensions.</summary>
    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    /// <summary>Store-specific product ids: Add(id, storeName...).</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var s in stores) _byStore[s] = id;
        }

        internal string For(string store, string fallback)
        {
            string id;
            return store != null && _byStore.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> _products = new HashSet<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        internal readonly List<ProductDefinition> ordered = new List<ProductDefinition>();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs == null ? id : storeIDs.For(StandInStore.StoreName, id);
            var def = new ProductDefinition(id, storeId, type);
            if (_products.Add(def)) ordered.Add(def);
            return this;
        }
    }

    /// <summary>The standard module (which store to use); the stand-in always uses its local store.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule s_instance;

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance()
        {
            if (s_instance == null) s_instance = new StandardPurchasingModule();
            return s_instance;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Initialises the stand-in store; the listener hears back on the next frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            var products = builder.ordered.Select(StandInStore.MakeProduct).ToArray();
            StandInStore.NextFrame(() =>
            {
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var controller = new StandInStore.Controller(listener, new ProductCollection(products));
                listener.OnInitialized(controller, new StandInStore.Extensions());
            });
        }
    }

    /// <summary>The local store that stands in for the real ones. Its public members are test hooks.</summary>
    public static class StandInStore
    {
        /// <summary>The store name used to pick ids from IDs.</summary>
        public const string StoreName = "GooglePlay";

        /// <summary>Price strings by product id, used for metadata.localizedPriceString (default "$0.99").</summary>
        public static readonly Dictionary<string, string> LocalizedPrices = new Dictionary<string, string>();

        static bool s_payNext;
        static int s_transactions;
        static readonly HashSet<string> s_owned = new HashSet<string>();   // paid non-consumables (kept in memory)

        /// <summary>Test hook: the next InitiatePurchase of an available product is paid (ProcessPurchase is called). One purchase only.</summary>
        public static void PayNextPurchaseForTests() { s_payNext = true; }

        /// <summary>Test hook: forgets the pay switch, the prices and the paid non-consumables.</summary>
        public static void Reset()
        {
            s_payNext = false;
            s_transactions = 0;
            s_owned.Clear();
            LocalizedPrices.Clear();
        }

        internal static Product MakeProduct(ProductDefinition def)
        {
            string price;
            if (!LocalizedPrices.TryGetValue(def.id, out price) || price == null) price = "$0.99";
            var p = new Product(def, new ProductMetadata(price, def.id, "", "USD", 0.99m));
            if (def.type != ProductType.Consumable && s_owned.Contains(def.id))
            {
                p.transactionID = "standin-restored-" + def.id;
                p.receipt = Receipt(p.transactionID);
            }
            return p;
        }

        static string Receipt(string transactionId)
        {
            return "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"\"}";
        }

        // Runs action once, on the next frame (dropped if the engine is reset first).
        internal static void NextFrame(Action action)
        {
            Action<float> handler = null;
            handler = dt =>
            {
                Host.Frame -= handler;
                action();
            };
            Host.Frame += handler;
        }

        internal sealed class Controller : IStoreController
        {
            readonly IStoreListener _listener;
            readonly ProductCollection _products;
            bool _inFlight;

            internal Controller(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                _products = products;
            }

            public ProductCollection products { get { return _products; } }

            public void InitiatePurchase(Product product, string payload) { Purchase(product); }
            public void InitiatePurchase(string productId, string payload) { Purchase(_products.WithID(productId)); }
            public void InitiatePurchase(Product product) { Purchase(product); }
            public void InitiatePurchase(string productId) { Purchase(_products.WithID(productId)); }

            public void ConfirmPendingPurchase(Product product) { }

            void Purchase(Product product)
            {
                Product known = product == null ? null : _products.WithID(product.definition.id);
                if (known == null || !known.availableToPurchase)
                {
                    NextFrame(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                if (_inFlight)
                {
                    NextFrame(() => _listener.OnPurchaseFailed(known, PurchaseFailureReason.ExistingPurchasePending));
                    return;
                }
                _inFlight = true;
                bool pay = s_payNext;
                s_payNext = false;
                NextFrame(() =>
                {
                    _inFlight = false;
                    if (!pay)
                    {
                        _listener.OnPurchaseFailed(known, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    s_transactions++;
                    known.transactionID = "standin-" + s_transactions;
                    known.receipt = Receipt(known.transactionID);
                    if (known.definition.type != ProductType.Consumable) s_owned.Add(known.definition.id);
                    _listener.ProcessPurchase(new PurchaseEventArgs(known));
                });
            }
        }

        internal sealed class Extensions : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>A store module given to ConfigurationBuilder.Instance.</summary>
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Only here so that `using UnityEngine.Purchasing.Security;` compiles: the game calls nothing in it.</summary>
    internal static class NamespaceMarker { }
}
