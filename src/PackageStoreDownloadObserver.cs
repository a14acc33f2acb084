using System.Collections.Generic;

/// <summary>
/// Starts the download of every unlocked pack not yet on the device, when launched online and
/// whenever the connection comes back.
/// </summary>
public class PackageStoreDownloadObserver
{
	public void Init()
	{
		LandanoInternetReachability.Instance.RegisterCallback(OnInternetStatusChanged);
		OnInternetStatusChanged(LandanoInternetReachability.Instance.IsInternetReachable);
	}

	private void OnInternetStatusChanged(bool isReachable)
	{
		if (isReachable)
		{
			DownloadPendingProducts();
		}
	}

	private void DownloadPendingProducts()
	{
		foreach (DownloadableStoreProduct product in new List<DownloadableStoreProduct>(DownloadableStore.Instance.m_StoreProducts.Values))
		{
			if (product.IsUnlocked && product.IsDownloadable && !product.IsDownloaded)
			{
				DownloadableStore.Instance.DownloadProduct(product.ProductName);
			}
		}
	}
}
