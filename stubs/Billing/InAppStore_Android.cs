// Stand-in for the Android billing service: answers unpaid - a purchase fails and a restore finds nothing - except for products a test marked paid with MarkPaid.
using System.Collections.Generic;

/// <summary>
/// The calls and callbacks of InAppStore_Default that InAppStore uses, without the payment: only
/// MarkPaid, which is meant for tests alone, lets a purchase complete or a restore return a product.
/// </summary>
public static class InAppStore_Android
{
	private static InAppStore m_InAppStore = null;
	private static readonly HashSet<string> m_PaidProductIds = new HashSet<string>();

	/// <summary>
	/// For tests only: records that the product with this id has been paid for.
	/// </summary>
	public static void MarkPaid(string productId)
	{
		m_PaidProductIds.Add(productId);
	}

	public static void Init(InAppStore inAppStore, string key = "")
	{
		m_InAppStore = inAppStore;

		m_InAppStore.UpdateStore();
	}

	public static void BuyProduct(string productId)
	{
		if (m_PaidProductIds.Contains(productId))
		{
			m_InAppStore.PurchaseCompleted(productId);
		}
		else
		{
			m_InAppStore.PurchaseFailed(productId);
		}
		m_InAppStore.PurchaseTransactionOver();
	}

	public static void RestorePurchases()
	{
		m_InAppStore.RestoreCompleted(new List<string>(m_PaidProductIds));
	}

	public static void GetProductInformation(string productId)
	{
		m_InAppStore.ProductIdEnd(productId);
	}

	public static bool CanMakePurchases()
	{
		return true;
	}
}
