// Stand-in for Unity IAP (not the package itself): a store that knows the builder's products, all
// available to purchase, and answers every purchase unpaid through OnPurchaseFailed. Only a test's
// own call (UnityPurchasing.PayForTest) makes it pay, and then it calls ProcessPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product> ();
		public Product WithID (string id) => all.FirstOrDefault (p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance () => new StandardPurchasingModule ();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new List<string> ();
		public static ConfigurationBuilder Instance (StandardPurchasingModule module) => new ConfigurationBuilder ();

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			ids.Add (id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool paying;

		/// <summary>For a test's own call only: from now on the store answers paid.</summary>
		public static void PayForTest (bool pay) => paying = pay;

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener };
			foreach (string id in builder.ids)
				store.products.all.Add (new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			// OnInitialized is called before Initialize returns. Unity IAP calls the listener back
			// later, once the store has answered.
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection ();

			public void InitiatePurchase (Product product)
			{
				if (paying)
					listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				else
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}

			/// <summary>
			/// Every extension is null here, unlike Unity IAP, which returns an extension object. A
			/// call such as RestoreTransactions on it throws.
			/// </summary>
			public T GetExtension<T> () where T : IStoreExtension => default;
		}
	}
}
