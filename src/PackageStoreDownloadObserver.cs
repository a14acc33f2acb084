/// <summary>
/// Starts the download of every unlocked pack not yet on the device whenever the connection comes
/// back, and shows each finished download on the house menu.
/// </summary>
public class PackageStoreDownloadObserver : IObserver
{
	public void Init()
	{
		LandanoInternetReachability.Instance.RegisterCallback(OnInternetStatusChanged);
		DownloadableStore.Instance.RegisterObserver(this);
	}

	public void OnNotify(ISubject aSubject, object aArgs)
	{
		HouseMenuController houseMenu = UnityEngine.Object.FindObjectOfType(typeof(HouseMenuController)) as HouseMenuController;
		if (houseMenu != null && ((DownloadableStore.sTransaction)aArgs).result == DownloadableStore.States.Download_Completed)
		{
			houseMenu.UpdateDownLoadedPacksInMenu();
		}
	}

	private void OnInternetStatusChanged(bool isReachable)
	{
		AssetDownloader.Instance.DownloadPendingProducts();
	}
}
