// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that lists the builder's products and
// answers every purchase unpaid (OnPurchaseFailed); only a caller's own ProcessPurchase call grants anything.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	// Store name -> that store's id of the product.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		/// <summary>
		/// One store name per call, where Unity IAP's IDs.Add takes a params list of store names.
		/// </summary>
		public void Add(string id, string store) { ids[store] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public readonly string id;
		public readonly string storeSpecificId;
		public readonly ProductType type;

		public ProductDefinition(string id, ProductType type, string storeSpecificId = null)
		{
			this.id = id;
			this.type = type;
			this.storeSpecificId = storeSpecificId ?? id;
		}
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		/// <summary>
		/// Always true here; in Unity IAP it depends on what the store returned for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = null;
			// Only the GooglePlay entry becomes the store-specific id, whatever the store in use;
			// Unity IAP picks the id for the store the app runs on.
			foreach (KeyValuePair<string, string> pair in storeIDs)
				if (pair.Key == GooglePlay.Name)
					storeId = pair.Value;
			products.Add(new Product(new ProductDefinition(id, type, storeId)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// The store answers at once: initialised with the builder's products.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// The listener hears back before Initialize returns; in Unity IAP initialisation
			// finishes later, asynchronously.
			BillingStore store = new BillingStore(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}

	class BillingStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; }

		public BillingStore(IStoreListener listener, List<Product> list)
		{
			this.listener = listener;
			products = new ProductCollection(new List<Product>(list));
		}

		public void InitiatePurchase(Product product)
		{
			Debug.Log("Billing: purchase of " + product.definition.id + " refused");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Billing: nothing to restore");
			callback(false);
		}
	}
}
