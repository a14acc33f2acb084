using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Downloads the packs' asset bundles from the folder that holds the store's on-sale list
/// (DownloadableStore.ProductAddress), saves them on the device and loads objects from them.
/// </summary>
public class AssetDownloader : MonoBehaviour
{
	public const string BUNDLE_EXTENSION = ".unity3d";

	public delegate void DownloadSuccessDelegate(string productName);
	public delegate void DownloadFailedDelegate(string productName, string error);

	/// <summary>
	/// A download in progress; percentDone goes from 0 to 100.
	/// </summary>
	public class sProduct
	{
		public string name;
		public float percentDone;
	}

	public DownloadSuccessDelegate m_DownloadSuccess;
	public DownloadFailedDelegate m_DownloadFailed;

	private static AssetDownloader m_Instance = null;

	private Dictionary<string, string> m_LocalDownloadPaths = new Dictionary<string, string>();
	private Dictionary<string, AssetBundle> m_LoadedBundles = new Dictionary<string, AssetBundle>();

	public static AssetDownloader Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject downloader = new GameObject(typeof(AssetDownloader).Name);
				DontDestroyOnLoad(downloader);
				m_Instance = downloader.AddComponent<AssetDownloader>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public List<sProduct> ProductsDownloading { get; private set; }

	private void Awake()
	{
		ProductsDownloading = new List<sProduct>();
	}

	/// <summary>
	/// Called once the store's products are registered. With no address set, the store's files are
	/// looked for in a "Server" folder of this device's data path.
	/// </summary>
	public void Init()
	{
		if (string.IsNullOrEmpty(DownloadableStore.Instance.ProductAddress))
		{
			DownloadableStore.Instance.ProductAddress = "file://" + Path.Combine(Application.persistentDataPath, "Server/Products.xml");
		}
		DownloadPendingProducts();
	}

	/// <summary>
	/// Online, the unlocked packs not yet on the device are fetched.
	/// </summary>
	public void DownloadPendingProducts()
	{
		if (LandanoInternetReachability.Instance.IsInternetReachable)
		{
			foreach (string productName in m_LocalDownloadPaths.Keys)
			{
				DownloadableStore.Instance.DownloadProduct(productName);
			}
		}
	}

	public void AddDownloadableProduct(string productName, string localDownloadPath)
	{
		m_LocalDownloadPaths[productName] = localDownloadPath;
	}

	public void DownloadProduct(string productName)
	{
		if (!ProductsDownloading.Exists(p => p.name == productName))
		{
			sProduct product = new sProduct();
			product.name = productName;
			ProductsDownloading.Add(product);
			StartCoroutine(Download(product));
		}
	}

	private IEnumerator Download(sProduct product)
	{
		string address = DownloadableStore.Instance.ProductAddress;
		WWW www = new WWW(address.Substring(0, address.LastIndexOf('/') + 1) + product.name + BUNDLE_EXTENSION);
		while (!www.isDone)
		{
			product.percentDone = www.progress * 100f;
			yield return null;
		}
		ProductsDownloading.Remove(product);

		string error = www.error;
		if (string.IsNullOrEmpty(error))
		{
			try
			{
				string path = m_LocalDownloadPaths[product.name];
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, www.bytes);
			}
			catch (IOException e)
			{
				error = e.Message;
			}
		}

		if (!string.IsNullOrEmpty(error))
		{
			if (m_DownloadFailed != null)
			{
				m_DownloadFailed(product.name, error);
			}
		}
		else if (m_DownloadSuccess != null)
		{
			m_DownloadSuccess(product.name);
		}
	}

	/// <summary>
	/// Loads an object from a downloaded bundle, opening the bundle on first use.
	/// </summary>
	public Object ImportObjectFromUncompressedAssetBundle(string bundleName, string objectName)
	{
		AssetBundle bundle;
		if (!m_LoadedBundles.TryGetValue(bundleName, out bundle))
		{
			bundle = AssetBundle.CreateFromFile(m_LocalDownloadPaths[bundleName]);
			if (bundle == null)
			{
				return null;
			}
			m_LoadedBundles[bundleName] = bundle;
		}
		return bundle.Load(objectName);
	}

	public void Unload(string bundleName)
	{
		AssetBundle bundle;
		if (m_LoadedBundles.TryGetValue(bundleName, out bundle))
		{
			bundle.Unload(false);
			m_LoadedBundles.Remove(bundleName);
		}
	}
}
