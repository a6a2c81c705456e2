// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid; a purchase succeeds only for a product a test has marked paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		ExistingPurchasePending,
		ProductUnavailable,
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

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
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public interface IPurchasingModule
	{
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; }
		public ProductType type { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; }
		/// <summary>
		/// This is always true here, while in Unity IAP it depends on whether the store reported
		/// the product as available.
		/// </summary>
		public bool availableToPurchase => true;
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		readonly Product[] m_All;

		internal ProductCollection(IEnumerable<Product> products)
		{
			m_All = products.ToArray();
		}

		public Product WithID(string id) => m_All.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly Dictionary<string, int> s_Paid = new Dictionary<string, int>();

		static StandardPurchasingModule()
		{
			Engine.Resetting += () => s_Paid.Clear();
		}

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

		/// <summary>
		/// Stand-in only, for tests: the next purchase of this product id is paid for. Each call pays
		/// for one purchase. Nothing else marks a product paid.
		/// </summary>
		internal static void MarkPaid(string productId)
		{
			s_Paid.TryGetValue(productId, out int n);
			s_Paid[productId] = n + 1;
		}

		internal static bool TakePayment(string productId)
		{
			if (!s_Paid.TryGetValue(productId, out int n) || n <= 0)
			{
				return false;
			}
			if (n == 1)
			{
				s_Paid.Remove(productId);
			}
			else
			{
				s_Paid[productId] = n - 1;
			}
			return true;
		}
	}

	public class ConfigurationBuilder
	{
		readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		/// <summary>
		/// The modules are ignored here and no store is chosen from them, while in Unity IAP the
		/// module decides which store serves the purchases.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		public IEnumerable<ProductDefinition> products => m_Products;

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!string.IsNullOrEmpty(id) && m_Products.All(p => p.id != id))
			{
				m_Products.Add(new ProductDefinition(id, type));
			}
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] products = builder.products.Select(d => new Product(d)).ToArray();
			Engine.Post(() =>
			{
				if (products.Length == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				listener.OnInitialized(new LocalStore(listener, products), new LocalExtensions());
			});
		}

		class LocalExtensions : IExtensionProvider
		{
		}

		/// <summary>Answers each purchase on the next frame: declined unless the product was marked paid.</summary>
		class LocalStore : IStoreController
		{
			readonly IStoreListener m_Listener;
			Product m_Pending;
			int m_Transactions;

			public LocalStore(IStoreListener listener, Product[] products)
			{
				m_Listener = listener;
				this.products = new ProductCollection(products);
			}

			public ProductCollection products { get; }

			public void InitiatePurchase(Product product)
			{
				if (product == null || products.WithID(product.definition.id) != product)
				{
					Debug.Log("[IAP] unknown product");
					Engine.Post(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
					return;
				}
				if (m_Pending != null)
				{
					Engine.Post(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
					return;
				}
				m_Pending = product;
				Engine.Post(() =>
				{
					m_Pending = null;
					if (!StandardPurchasingModule.TakePayment(product.definition.id))
					{
						Debug.Log("[IAP] payment declined: " + product.definition.id);
						m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					product.transactionID = "local-" + ++m_Transactions;
					product.receipt = "{\"Store\":\"Local\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
					Debug.Log("[IAP] paid: " + product.definition.id);
					// The returned PurchaseProcessingResult is ignored here, while Unity IAP keeps
					// a purchase pending until the listener returns Complete or confirms it later.
					m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
				});
			}
		}
	}
}
