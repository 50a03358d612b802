// Stand-in for the app store behind Unity's UnityEngine.Purchasing: the members the shop calls. The
// store answers unpaid (a purchase fails as declined) unless a test sets EngineHost.StorePays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
	}

	public class ProductCollection
	{
		internal List<Product> list = new List<Product>();

		public Product[] all { get { return list.ToArray(); } }
		public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class ConfigurationBuilder
	{
		internal ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Product p = new Product();
			p.definition = new ProductDefinition { id = id, type = type };
			products.list.Add(p);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// OnInitialized is called synchronously, before Initialize returns. In Unity the
			// callback arrives later, asynchronously.
			Store store = new Store(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		IStoreListener listener;
		ProductCollection catalog;
		List<Product> owned = new List<Product>();

		public Store(IStoreListener listener, ProductCollection catalog)
		{
			this.listener = listener;
			this.catalog = catalog;
		}

		public ProductCollection products { get { return catalog; } }

		public void InitiatePurchase(string productId)
		{
			Product p = catalog.WithID(productId);
			if (!EngineHost.StorePays)
			{
				EngineHost.Print("[store] purchase " + productId + ": declined, not paid");
				listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			EngineHost.Print("[store] purchase " + productId + ": paid");
			if (p.definition.type == ProductType.NonConsumable) owned.Add(p);
			// The PurchaseProcessingResult is ignored, so returning Pending has no effect here. In
			// Unity a Pending purchase stays open until the app confirms it.
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		public void RestoreTransactions(Action<bool> callback)
		{
			EngineHost.Print("[store] restore: " + owned.Count + " purchases restored");
			foreach (Product p in owned) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
			callback(true);
		}
	}
}
