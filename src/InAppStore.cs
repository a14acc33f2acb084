using System.Collections.Generic;

/// <summary>
/// The game's side of the billing service: keeps the products still to buy, passes purchases and
/// restores to the Android billing and reports their outcome through its callbacks. Bought
/// products are unlocked and recorded under encrypted save keys; a purchase is logged to AdMob
/// by product name.
/// </summary>
public class InAppStore
{
	public delegate void ProductDelegate(string productName);
	public delegate void VoidDelegate();
	public delegate void RestoreSucceededDelegate(List<string> restoredProductNames);

	private const string PURCHASED_KEY = "IN_APP_STORE_{0}_PURCHASED";

	public ProductDelegate m_PurchaseSucceeded;
	public ProductDelegate m_PurchaseFailed;
	public ProductDelegate m_PurchaseCancelled;
	public VoidDelegate m_PurchaseTransactionFinalize;
	public VoidDelegate m_RestoreInitiated;
	public VoidDelegate m_RestoreCancelled;
	public VoidDelegate m_RestoreFailed;
	public RestoreSucceededDelegate m_RestoreSucceeded;

	private static InAppStore m_Instance = null;

	// Products by name
	private Dictionary<string, UnlockableInAppStoreProduct> m_Products = new Dictionary<string, UnlockableInAppStoreProduct>();
	private HashSet<string> m_ProductIdsWithInformation = new HashSet<string>();

	public static InAppStore Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new InAppStore();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public bool IsRestoringPurchases { get; private set; }

	/// <summary>
	/// True once the billing service has described every registered product.
	/// </summary>
	public bool IsProductInformationReady
	{
		get
		{
			foreach (UnlockableInAppStoreProduct product in m_Products.Values)
			{
				if (!m_ProductIdsWithInformation.Contains(product.ProductId))
				{
					return false;
				}
			}
			return true;
		}
	}

	public void InitStore(string base64EncodedPublicKey)
	{
		InAppStore_Android.Init(this, base64EncodedPublicKey);
	}

	public void RegisterUnlockableProduct(UnlockableInAppStoreProduct product)
	{
		m_Products[product.ProductName] = product;
	}

	/// <summary>
	/// Asks the billing service about the products it has not described yet.
	/// </summary>
	public void UpdateStore()
	{
		foreach (UnlockableInAppStoreProduct product in m_Products.Values)
		{
			if (!m_ProductIdsWithInformation.Contains(product.ProductId))
			{
				InAppStore_Android.GetProductInformation(product.ProductId);
			}
		}
	}

	public void Buy(string productName)
	{
		UnlockableInAppStoreProduct product;
		if (m_Products.TryGetValue(productName, out product))
		{
			InAppStore_Android.BuyProduct(product.ProductId);
		}
		else
		{
			if (m_PurchaseFailed != null)
			{
				m_PurchaseFailed(productName);
			}
			PurchaseTransactionOver();
		}
	}

	public void RestorePurchases()
	{
		IsRestoringPurchases = true;
		if (m_RestoreInitiated != null)
		{
			m_RestoreInitiated();
		}
		InAppStore_Android.RestorePurchases();
	}

	public bool IsPurchaseRestricted()
	{
		return !InAppStore_Android.CanMakePurchases();
	}

	/// <summary>
	/// True for a product bought (or restored) through the store, not for a free one.
	/// </summary>
	public bool IsProductUnlocked(string productName)
	{
		return SaveManager.Instance.Load(GetPurchasedKey(productName), 0) > 0;
	}

	#region Billing callbacks
	public void PurchaseCompleted(string productId)
	{
		UnlockableInAppStoreProduct product = GetProductById(productId);
		if (product != null)
		{
			Unlock(product);
			AdMob.AdMobLogEventForKey(product.ProductName);
			if (m_PurchaseSucceeded != null)
			{
				m_PurchaseSucceeded(product.ProductName);
			}
		}
	}

	public void PurchaseFailed(string productId)
	{
		UnlockableInAppStoreProduct product = GetProductById(productId);
		if (product != null && m_PurchaseFailed != null)
		{
			m_PurchaseFailed(product.ProductName);
		}
	}

	public void PurchaseTransactionOver()
	{
		if (m_PurchaseTransactionFinalize != null)
		{
			m_PurchaseTransactionFinalize();
		}
	}

	public void ProductIdEnd(string productId)
	{
		m_ProductIdsWithInformation.Add(productId);
	}

	/// <summary>
	/// Unlocks the restored products this store sells; a restore that finds none of them fails.
	/// </summary>
	public void RestoreCompleted(List<string> productIds)
	{
		IsRestoringPurchases = false;
		List<string> restoredProductNames = new List<string>();
		foreach (string productId in productIds)
		{
			UnlockableInAppStoreProduct product = GetProductById(productId);
			if (product != null)
			{
				Unlock(product);
				restoredProductNames.Add(product.ProductName);
			}
		}

		if (restoredProductNames.Count > 0)
		{
			if (m_RestoreSucceeded != null)
			{
				m_RestoreSucceeded(restoredProductNames);
			}
		}
		else if (m_RestoreFailed != null)
		{
			m_RestoreFailed();
		}
	}
	#endregion

	private void Unlock(UnlockableInAppStoreProduct product)
	{
		SaveManager.Instance.Save(GetPurchasedKey(product.ProductName), 1);
		product.IsUnlocked = true;
	}

	private UnlockableInAppStoreProduct GetProductById(string productId)
	{
		foreach (UnlockableInAppStoreProduct product in m_Products.Values)
		{
			if (product.ProductId == productId)
			{
				return product;
			}
		}
		return null;
	}

	private static string GetPurchasedKey(string productName)
	{
		string key = string.Format(PURCHASED_KEY, productName);
		SaveManager.Instance.AddEncryptedKey(key);
		return key;
	}
}
