/*
 * Wraps Unity IAP: Start builds a store configuration from listProducts and initializes once, with
 * m_Initializing blocking a second start while one is pending. BuyProductType picks a non-gem pack
 * and calls BuyProductID, which shows an error and retries initialization while the store is not
 * ready. The store then answers through ProcessPurchase or OnPurchaseFailed, which map the product
 * back to its pack by id and run that pack's callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace IAPGame
{
	/// <summary>
	/// The store controller. It registers every pack in listProducts with Unity IAP and grants a pack
	/// only when the store reports it paid: packs with receiveCoin give that many gems, the others go
	/// to MainMenu.PurchaseSuccess by their typeIAP.
	/// </summary>
	public class IAPController : MonoBehaviour, IStoreListener
	{
		public static IAPController Instance;

		public List<IAPPack> listProducts = new List<IAPPack>();

		IStoreController m_StoreController;
		/// <summary>
		/// True from the start of initialization until the store answers either way.
		/// </summary>
		bool m_Initializing;

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				// DontDestroyOnLoad applies to root objects, so an instance placed under a parent
				// stays with that parent's scene.
				if (transform.parent == null)
				{
					DontDestroyOnLoad(gameObject);
				}
			}
			else if (this != Instance)
			{
				Destroy(gameObject);
			}
		}

		void Start()
		{
			InitializePurchasing();
		}

		/// <summary>
		/// Ready once OnInitialized has stored the controller; a failed start leaves it null, so
		/// the next purchase retries.
		/// </summary>
		public bool IsInitialized()
		{
			return m_StoreController != null;
		}

		public void InitializePurchasing()
		{
			if (IsInitialized() || m_Initializing)
			{
				return;
			}
			m_Initializing = true;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (IAPPack pack in listProducts)
			{
				// If two packs share an id, FindPack uses the first listed.
				builder.AddProduct(pack.idProduct, pack.type);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// Bundles and special packs are bought by type. Gem packs (receiveCoin > 0) are bought by id
		/// only, so they never answer for a bundle type.
		/// </summary>
		public void BuyProductType(TypeIAP typeIAP)
		{
			IAPPack pack = listProducts.Find(p => p.typeIAP == typeIAP && p.receiveCoin <= 0);
			// No matching pack shows an error notice and buys nothing.
			if (pack == null)
			{
				Debug.LogWarning("IAPController: no product for " + typeIAP);
				NotifyInfo.Instance.SetInfo("Error. Please again later!", string.Empty, string.Empty, true, true);
				return;
			}
			BuyProductID(pack.idProduct);
		}

		public void BuyProductID(string productId)
		{
			// The purchase is not queued while the store starts, so the buyer must try again.
			if (!IsInitialized())
			{
				NotifyInfo.Instance.SetInfo("Error. Please again later!", string.Empty, string.Empty, true, true);
				InitializePurchasing();
				return;
			}
			Product product = m_StoreController.products.WithID(productId);
			// For an unknown id the product is null, so no pack callback runs and only the error
			// notice shows.
			if (product == null || !product.availableToPurchase)
			{
				OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			m_StoreController.InitiatePurchase(product);
		}

		IAPPack FindPack(Product product)
		{
			// Matches by store product id; a null product gives null.
			return product == null ? null : listProducts.Find(p => p.idProduct == product.definition.id);
		}

		#region IStoreListener

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("IAPController: store ready");
			m_Initializing = false;
			m_StoreController = controller;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogWarning("IAPController: store failed to initialize: " + error);
			m_Initializing = false;
		}

		/// <summary>
		/// Returning Complete tells the store the purchase is finished, so it is not delivered
		/// again; an unknown product is completed without any grant.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			IAPPack pack = FindPack(e.purchasedProduct);
			if (pack == null)
			{
				Debug.LogWarning("IAPController: unknown product " + e.purchasedProduct.definition.id);
				return PurchaseProcessingResult.Complete;
			}
			if (pack.receiveCoin > 0)
			{
				// A gem pack adds gems, shows the amount and submits a currency backup; it never
				// calls PurchaseSuccess.
				BattleManager.Instance.playerInfo.AddGem(pack.receiveCoin);
				NotifyInfo.Instance.SetInfo("You got", pack.receiveCoin.ToString(), "gems", true, true);
				BackupManager.instance.SubmitData<CurrencyDataModel>();
			}
			else
			{
				MainMenu.Instance.PurchaseSuccess(pack.typeIAP);
			}
			// The pack callback runs after the grant, for gem packs and others alike.
			if (pack.onPurchaseCompleted != null)
			{
				pack.onPurchaseCompleted(pack.typeIAP);
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.Log("IAPController: purchase failed: " + (product == null ? "unknown product" : product.definition.id) + ", " + failureReason);
			IAPPack pack = FindPack(product);
			if (pack != null && pack.onPurchaseFailed != null)
			{
				pack.onPurchaseFailed();
			}
			NotifyInfo.Instance.SetInfo("Error!", "purchase failed", ".", true, true);
		}

		#endregion
	}
}
