// Stand-in for Unity IAP (UnityEngine.Purchasing): not the real package. The store starts at once and answers unpaid: every purchase fails as declined unless a test approves purchases.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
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
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public interface IPurchasingModule
	{
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> All = new List<Product>();

		public Product WithID(string id)
		{
			return All.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection Products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.All.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private static bool _approve;

		/// <summary>Not Unity API: lets a test make the store pay (true) or decline again (false).</summary>
		public static void ApprovePurchasesForTests(bool approve)
		{
			_approve = approve;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.Products);
			// OnInitialized is called at once, inside Initialize, unlike Unity IAP, which reports
			// initialization later and can report failure.
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener _listener;

			public Store(IStoreListener listener, ProductCollection products)
			{
				_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(string productId)
			{
				InitiatePurchase(products.WithID(productId));
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null)
				{
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				}
				else if (_approve)
				{
					// The Complete or Pending result is ignored here; in Unity IAP a Pending
					// result keeps the transaction open until it is confirmed.
					_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
				{
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				}
			}
		}
	}
}
