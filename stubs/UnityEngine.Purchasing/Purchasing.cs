// Stand-in for Unity IAP (UnityEngine.Purchasing), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { ProductUnavailable, UserCancelled, PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum FakeStoreUIMode { StandardUser }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IStoreConfiguration { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	/// <summary>The stand-in store knows no prices: text fields are null and the price is 0.</summary>
	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
			// Every product is offered as purchasable here, whereas in Unity IAP this flag follows
			// what the store reports for each product.
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		readonly Product[] _products;

		internal ProductCollection(Product[] products) { _products = products; }

		public Product[] all { get { return _products; } }

		public Product WithID(string id) { return _products.FirstOrDefault(p => p.definition.id == id); }

		public Product WithStoreSpecificID(string id) { return _products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return _instance; }

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		/// <summary>
		/// The module argument is ignored; the builder is the same whatever module is passed.
		/// </summary>
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public bool useCloudCatalog { get; set; }

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }

		/// <summary>
		/// The key is dropped here, whereas Unity IAP keeps it to check Google Play purchases.
		/// </summary>
		void IGooglePlayConfiguration.SetPublicKey(string key) { }

		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
		{
			definitions.AddRange(products);
			return this;
		}
	}

	/// <summary>
	/// Starts the stand-in store at once with the products configured (none gives
	/// NoProductsAvailable).
	/// </summary>
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.definitions.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StandInStore store = new StandInStore(listener, builder.definitions);
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The store answers unpaid: a purchase fails as PaymentDeclined unless the test approved it with
	/// PurchasingStandIn.ApproveNextPurchase. An approved purchase goes to ProcessPurchase with a
	/// new transaction id and a plain JSON receipt that carries no signature.
	/// </summary>
	internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener _listener;
		readonly ProductCollection _products;

		public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			_listener = listener;
			_products = new ProductCollection(definitions.Select(d => new Product(d)).ToArray());
		}

		public ProductCollection products { get { return _products; } }

		public void InitiatePurchase(Product product, string payload)
		{
			if (product == null || !product.availableToPurchase)
			{
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!PurchasingStandIn.TakeApproval())
			{
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			string transactionId = "standin." + Guid.NewGuid().ToString("N");
			product.transactionID = transactionId;
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"\"}";
			_listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		/// <summary>A confirmed consumable is used up; other products keep their receipt.</summary>
		public void ConfirmPendingPurchase(Product product)
		{
			if (product != null && product.definition.type == ProductType.Consumable)
			{
				product.receipt = null;
				product.transactionID = null;
			}
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		/// <summary>
		/// The callback is told of success at once and nothing is restored, whereas Unity IAP asks
		/// the Apple store and passes each restored purchase to ProcessPurchase.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }

		/// <summary>
		/// The callback is neither kept nor called, whereas Unity IAP calls it when an Apple
		/// purchase is deferred, as with Ask to Buy.
		/// </summary>
		public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
	}
}
