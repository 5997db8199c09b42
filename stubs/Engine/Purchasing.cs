// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that can't be had here: the
// members that IAPManager calls, over a store that answers unpaid. Every purchase fails and
// nothing is restored, but for the products that a test's own call puts in UnityPurchasing.owned.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public class ProductDefinition
	{
		public string id;
	}

	public class Product
	{
		public ProductDefinition definition;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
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
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IGooglePlayStoreExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> products = new List<string>();

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// The products that the store holds as bought. The game never adds to it: only a test does.
		/// </summary>
		public static readonly HashSet<string> owned = new HashSet<string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = builder.products };
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
		{
			internal IStoreListener listener;
			internal List<string> products;

			static Product product(string id)
			{
				return new Product { definition = new ProductDefinition { id = id } };
			}

			public void InitiatePurchase(string productId)
			{
				if (products.Contains(productId) && owned.Contains(productId))
				{
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product(productId) });
				}
				else
				{
					listener.OnPurchaseFailed(product(productId), PurchaseFailureReason.PaymentDeclined);
				}
			}

			public T GetExtension<T>()
			{
				return (T)(object)this;
			}

			/// <summary>
			/// Each held product comes back through ProcessPurchase; the callback says whether any did.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback)
			{
				List<string> held = products.FindAll(owned.Contains);
				foreach (string id in held)
				{
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product(id) });
				}
				callback(held.Count > 0);
			}
		}
	}
}
