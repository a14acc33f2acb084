public class InAppStore_Default
{
	private static InAppStore m_InAppStore = null;
	
	public static void Init(InAppStore inAppStore, string key = "")
	{
		// Must run before BuyProduct or GetProductInformation, which use this reference unchecked.
		m_InAppStore = inAppStore;
		
		m_InAppStore.UpdateStore();
	}
	
	public static void BuyProduct(string productId)
	{
		// we call immediately PurchaseCompleted and PurchaseTransactionOver, 
		// so the item gets unlocked immediately without any purchase dialog or server check
		m_InAppStore.PurchaseCompleted(productId);
		m_InAppStore.PurchaseTransactionOver();
		return;
	}

	public static void CancelPurchase()
	{	
		return;
	}
	
	public static void RestorePurchases()
	{
		return;
	}
	
	public static void GetProductInformation(string productId)
	{
		// ProductIdEnd is signalled at once; no product data is fetched.
		m_InAppStore.ProductIdEnd(productId);
		return;
	}
	
	public static bool CanMakePurchases()
	{
		return true; 
	}
}
