// Stand-in for Unity IAP's ConfigurationBuilder, StandardPurchasingModule and UnityPurchasing: a local store that
// initialises with the added products and answers every purchase unpaid, unless a test pays the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		// Test hook only: makes the next purchase pay through ProcessPurchase. Nothing else sets it.
		public static bool PayNextPurchase;

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			LocalStore store = new LocalStore(listener, new ProductCollection(builder.products));
			Debug.Log("Purchasing: initialised with " + builder.products.Count + " products");
			listener.OnInitialized(store, store);
		}
	}

	class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;

		public LocalStore(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(Product product)
		{
			if (!StandardPurchasingModule.PayNextPurchase)
			{
				Debug.Log("Purchasing: '" + product.definition.id + "' not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			StandardPurchasingModule.PayNextPurchase = false;
			Debug.Log("Purchasing: '" + product.definition.id + "' paid");
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default;
		}

		// Nothing was ever bought here, so the restore succeeds with no purchase.
		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Purchasing: restored no purchases");
			callback(true);
		}
	}
}
