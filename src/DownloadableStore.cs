/*
 * Keeps a registry of store products by name and connects it to the in-app purchase service and
 * the asset downloader. BuyProduct only queues a purchase, and Update starts it on a later frame.
 * The store's callbacks then unlock products, start their downloads and mark them downloaded, and
 * each outcome goes to observers as an sTransaction. m_CanInitiatePurchase allows one Buy call at
 * a time, and PurchaseTransactionOver clears it. When the internet becomes reachable, an XML file
 * at ProductAddress is fetched and the registered products it lists are marked on sale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using TelraTia.Extensions;

/// <summary>
/// The core of the store
/// Manages the transaction and the Downloads
/// Notifies the different observers
/// Needs to be placed in managers
/// </summary>
public class DownloadableStore : Subject
{
	/// <summary>
	/// These values drive the per-frame state machine in Update and also serve as the result codes
	/// sent to observers. Null is the first value and the default, so a nextState equal to Null
	/// means no change is pending.
	/// </summary>
	public enum States
	{
		Null,			// Default state
		Invalid,
		
		Buying,			
		Purchase_Completed,	// Buying could succeed
		Purchase_Cancelled,	// ... or not
		Purchase_Failed,
		Purchase_Restricted,
		
		Download_Failed,
		Download_Completed,
	}
	
	/// <summary>
	/// This is the payload passed to NotifyObservers: a Purchase_* or Download_* result together
	/// with the product name the callback or request used.
	/// </summary>
	public struct sTransaction
	{
		public States result;
		public string productName;
	}

	/// <summary>
	/// BuyProduct and PurchaseTransactionOver write the pending state, and the next Update applies
	/// it. The field is never initialised, so it starts at Null.
	/// </summary>
	private States nextState;
	/// <summary>
	/// The state starts as Invalid, so Update stays idle until a state is queued.
	/// </summary>
	private States currentState = States.Invalid;
	/// <summary>
	/// Holds the outcome of the last purchase callback so PurchaseTransactionOver knows which state
	/// to queue. It is reset to Invalid once a completed, cancelled or failed outcome has been
	/// consumed.
	/// </summary>
	private States transactionState = States.Invalid;

	// List of the products product by the store
	public Dictionary<string, DownloadableStoreProduct> m_StoreProducts = new Dictionary<string, DownloadableStoreProduct>();
	
	private string m_ProductToBuy = string.Empty;
	/// <summary>
	/// Update clears this flag when it calls Buy, and only PurchaseTransactionOver sets it again,
	/// so at most one Buy call is made until the store reports the transaction is over.
	/// </summary>
	private bool m_CanInitiatePurchase = true;

	#region Singleton
	private static DownloadableStore m_Instance = null;
	
	/// <summary>
	/// Returns the cached instance if there is one. Otherwise it finds a GameObject named
	/// "DownloadableStore", creating it with this component if it is missing. If an object with
	/// that name exists but lacks the component, GetComponent returns null and the cache stays
	/// null.
	/// </summary>
	public static DownloadableStore Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject storeObject = GameObject.Find("DownloadableStore");
				if (storeObject == null)
				{
					// Create the game object and instanciate the class
					storeObject = new GameObject("DownloadableStore");
					storeObject.AddComponent<DownloadableStore>();
				}
				m_Instance = storeObject.GetComponent<DownloadableStore>();
			}
			
			return m_Instance;
		}
	}

	/// <summary>
	/// Lets teardown code test for an instance without calling the getter, which can create one.
	/// </summary>
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}
	#endregion

	public string ProductAddress { get; set; }

	/// <summary>
	/// Claims the singleton slot only if it is empty, but always subscribes to the purchase,
	/// download and reachability events.
	/// </summary>
	void Awake()
	{
		if (m_Instance == null) 
		{
			m_Instance = this;
		}

		InAppStore.Instance.m_PurchaseSucceeded += PurchaseCompleteCallback;
		InAppStore.Instance.m_PurchaseFailed += PurchaseFailureCallback;
		InAppStore.Instance.m_PurchaseCancelled += PurchaseCancelCallback;
		InAppStore.Instance.m_PurchaseTransactionFinalize += PurchaseTransactionOver;
		InAppStore.Instance.m_RestoreSucceeded += RestoreCompleteCallback;
		
		AssetDownloader.Instance.m_DownloadSuccess += DownloadCompleteCallback;
		AssetDownloader.Instance.m_DownloadFailed += DownloadFailureCallback;

		LandanoInternetReachability.Instance.RegisterCallback(OnInternetStatusChanged);
	}
	
	/// <summary>
	/// Each service is checked with IsInstanceNull first, so its getter is used only when that
	/// service already exists.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// Only the registered instance clears the singleton; a destroyed duplicate leaves it.
		if (m_Instance == this)
		{
			m_Instance = null;
		}

		if (!InAppStore.IsInstanceNull) 
		{	
			InAppStore.Instance.m_PurchaseSucceeded -= PurchaseCompleteCallback;
			InAppStore.Instance.m_PurchaseFailed -= PurchaseFailureCallback;
			InAppStore.Instance.m_PurchaseCancelled -= PurchaseCancelCallback;
			InAppStore.Instance.m_PurchaseTransactionFinalize -= PurchaseTransactionOver;
			InAppStore.Instance.m_RestoreSucceeded -= RestoreCompleteCallback;
		}
		
		if (!AssetDownloader.IsInstanceNull) 
		{
			AssetDownloader.Instance.m_DownloadSuccess -= DownloadCompleteCallback;
			AssetDownloader.Instance.m_DownloadFailed -= DownloadFailureCallback;
		}

		if (!LandanoInternetReachability.IsInstanceNull) 
		{
			LandanoInternetReachability.Instance.UnRegisterCallback(OnInternetStatusChanged);
		}
	}
	
	/// <summary>
	/// A one-frame-delayed state machine. For example, BuyProduct queues Buying; the next Update
	/// moves it into currentState, queues Invalid and calls Buy; the Update after that reaches
	/// Invalid and returns. Every handled state queues Invalid, so each one lasts a single frame.
	/// </summary>
	void Update()
	{
		if (nextState != States.Null)
		{
			currentState = nextState;
			nextState = States.Null;
		}
		
		if (currentState == States.Invalid)
		{
			return;
		}
		
		switch(currentState)
		{
	    case States.Buying:
			nextState = States.Invalid;
			
			// If a purchase is still open, the request is dropped and is not retried.
			if (m_CanInitiatePurchase)
			{
				m_CanInitiatePurchase = false;
				InAppStore.Instance.Buy(m_ProductToBuy);
			}
			else
			{
				nextState = States.Invalid;
			}
			break;
		// PurchaseTransactionOver queues these result states. Here they only return to Invalid,
		// because observers were already notified from the callbacks.
		case States.Purchase_Completed:
			nextState = States.Invalid;
			break;
		case States.Purchase_Cancelled:
			nextState = States.Invalid;
			break;
		case States.Purchase_Failed:
		case States.Purchase_Restricted:
			nextState = States.Invalid;
			break;
		}
	}
	
	/// <summary>
	/// Intializes the store and determines what is unlocked and what not
	/// </summary>
	public void Init(string base64EncodedPublicKey = "")
	{
		// The key is passed on to the in-app store unchanged; the default is an empty string.
		InAppStore.Instance.InitStore(base64EncodedPublicKey);
		AssetDownloader.Instance.Init();
	}

	/// <summary>
	/// The first registration of a name wins; later duplicates are logged and ignored. Products
	/// that are locked and not IsMelvaRio are registered with the in-app store, and downloadable
	/// products are registered with the downloader under their local path.
	/// </summary>
	public void RegisterProduct(DownloadableStoreProduct product)
	{
		if (m_StoreProducts.ContainsKey(product.ProductName))
		{
			Debug.LogError("A product with that name is already registered: " + product.ProductName);
			return;
		}
		
		m_StoreProducts[product.ProductName] = product;
		
		if (!product.IsUnlocked && !product.IsMelvaRio)
		{
			InAppStore.Instance.RegisterUnlockableProduct(product);
		}
		
		if (product.IsDownloadable)
		{
			// Register this into the downloader
			AssetDownloader.Instance.AddDownloadableProduct(product.ProductName, product.LocalDownloadPath);
		}
	}
	
	/// <summary>
	/// Returns false for an unknown name, and true for a registered name whose entry is null.
	/// IsProductDownloadable, IsProductDownloaded, IsMelvaRio and IsAllPacks follow the same
	/// pattern for their own flag.
	/// </summary>
	public bool IsProductUnlocked(string productName)
	{
		bool returnValue = false;
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct storeProduct = GetProduct(productName);
			returnValue = storeProduct == null || (storeProduct != null && storeProduct.IsUnlocked);
		}
		
		return returnValue;
	}
	
	public bool IsProductDownloadable(string productName)
	{
		bool returnValue = false;
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct storeProduct = GetProduct(productName);
			returnValue = storeProduct == null || (storeProduct != null && storeProduct.IsDownloadable);
		}
		
		return returnValue;
	}
	
	public bool IsProductDownloaded(string productName)
	{
		bool returnValue = false;
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct storeProduct = GetProduct(productName);
			returnValue = storeProduct == null || (storeProduct != null && storeProduct.IsDownloaded);
		}
		
		return returnValue;
	}
	
	public bool IsMelvaRio(string productName)
	{
		bool returnValue = false;
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct storeProduct = GetProduct(productName);
			returnValue = storeProduct == null || (storeProduct != null && storeProduct.IsMelvaRio);
		}
		
		return returnValue;
	}
	
	public bool IsAllPacks(string productName)
	{
		bool returnValue = false;
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct storeProduct = GetProduct(productName);
			returnValue = storeProduct == null || (storeProduct != null && storeProduct.IsAllPacks);
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Unlike the checks above, a null entry returns false here.
	/// </summary>
	public bool IsOnSale(string productName)
	{
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct storeProduct = GetProduct(productName);
			if (storeProduct != null)
			{
				return storeProduct.IsOnSale();
			}
		}
		
		return false;
	}

	/// <summary>
	/// Unlocks all of the products in the store
	/// /!\ If PurchaseManager is being used, CostManager will need to be refreshed, or packs will remain locked until the next scene change!!!
	/// </summary>
	public void UnlockAll()
	{
		// Only the flags change: no download is started and no observer is notified.
		foreach(DownloadableStoreProduct pack in m_StoreProducts.Values)
		{
			pack.IsUnlocked = true;
		}
	}

	/// <summary>
	/// Gets the purchased products name.
	/// </summary>
	/// <returns>The purchased products name.</returns>
	public string[] GetPurchasedProductsName ()
	{
		// Lists every product flagged unlocked, including those unlocked by UnlockAll or
		// registered as already unlocked, in dictionary enumeration order.
		List<string> purchasedProductNames = new List<string> ();
		foreach(DownloadableStoreProduct product in m_StoreProducts.Values)
		{
			if (product.IsUnlocked) 
			{
				purchasedProductNames.Add (product.ProductName);
			}
		}
		
		return purchasedProductNames.ToArray ();
	}
	
	public void CheckOnSaleProducts()
	{
		// OnInternetStatusChanged also calls this when connectivity returns.
		if (LandanoInternetReachability.Instance.IsInternetReachable)
		{
			this.StartStoppableCoroutine(GetOnSaleInfo());
		}
	}
	
	/// <summary>
	/// Unknown names are ignored. No reachability check is made and IsDownloaded is not set here;
	/// DownloadCompleteCallback sets it later.
	/// </summary>
	private void UnlockAndDownloadProduct(string productName)
	{
		if (m_StoreProducts.ContainsKey(productName))
		{
			DownloadableStoreProduct product = GetProduct(productName);
			product.IsUnlocked = true;
			if (product.IsDownloadable && !product.IsDownloaded)
			{
				AssetDownloader.Instance.DownloadProduct(productName);
			}
		}
	}

	/// <summary>
	/// Get the product files from the server.
	/// </summary>
	private IEnumerator GetOnSaleInfo()
	{		
		// If ProductAddress is null or empty, no request is made.
		if(!string.IsNullOrEmpty(ProductAddress))
		{
			WWW www = new WWW(ProductAddress);

			yield return www;
			
			// After a network error, every product keeps its current sale state.
			if(string.IsNullOrEmpty(www.error))
			{
				//We have managed to get the products xml file, so parse it.
				string xmlText = www.text;
				
				SecurityParser parser = new SecurityParser();
				parser.LoadXml(xmlText);
				SecurityElement productsInfo = parser.ToXml();

				// get all products
				ArrayList products = productsInfo.GetElementsByTagName("Product");
				// Each Product element supplies a name and optional start and end attributes,
				// parsed with the current culture; a missing attribute stays 0. For example,
				// <Product name="x" start="100" end="200"/> leads to SetOnSale(true, 100, 200).
				foreach(SecurityElement entry in products)
				{
					double startTime = 0;
					double endTime = 0;
					string name = entry.Attribute ("name");
					if (entry.Attributes.ContainsKey("start"))
					{
						startTime = Convert.ToDouble(entry.Attribute ("start"));
					}
					if (entry.Attributes.ContainsKey("end"))
					{
						endTime = Convert.ToDouble(entry.Attribute ("end"));
					}
					
					// Unregistered names are skipped. Products missing from the file are never
					// switched off sale, because only true is passed.
					if (m_StoreProducts.ContainsKey(name))
					{
						DownloadableStoreProduct product = GetProduct(name);
						product.SetOnSale(true, startTime, endTime);
						
					}
				}
			}
		}
	}

	private void OnInternetStatusChanged(bool isReachable)
	{
		if (isReachable)
		{
			CheckOnSaleProducts();
		}
	}

	/// <summary>
	/// Unlocks and downloads the bought product, then each name in its ProductsNameToUnlocked list,
	/// and sends one Purchase_Completed for the bought name only. For an unknown name nothing is
	/// unlocked, but observers are still notified.
	/// </summary>
	private void TransactionCompleteCallback(string productName)
	{
		UnlockAndDownloadProduct(productName);

		DownloadableStoreProduct product = GetProduct(productName);
		
		if (product != null && product.ProductsNameToUnlocked != null && product.ProductsNameToUnlocked.Count > 0)
		{
			foreach(string productToUnlock in product.ProductsNameToUnlocked)
			{
				UnlockAndDownloadProduct(productToUnlock);
			}
		}
		
		sTransaction purchase = new sTransaction();
		purchase.result = States.Purchase_Completed;
		purchase.productName = productName;
		NotifyObservers(purchase);
	}
	
	public void PurchaseCompleteCallback(string productName)
	{
		// Set before the unlock work so that the following PurchaseTransactionOver queues
		// Purchase_Completed.
		this.transactionState = DownloadableStore.States.Purchase_Completed;
		TransactionCompleteCallback(productName);
	}

	public void PurchaseFailureCallback(string productName)
	{
		this.transactionState = DownloadableStore.States.Purchase_Failed;
		sTransaction purchase = new sTransaction();
		purchase.result = States.Purchase_Failed;
		purchase.productName = productName;
		NotifyObservers(purchase);
	}
	
	public void PurchaseCancelCallback(string productName)
	{
		this.transactionState = DownloadableStore.States.Purchase_Cancelled;
		sTransaction purchase = new sTransaction();
		purchase.result = States.Purchase_Cancelled;
		purchase.productName = productName;		
		NotifyObservers(purchase);
	}

	/// <summary>
	/// Copies the recorded outcome into nextState. If no outcome was recorded (Invalid or Buying),
	/// it queues Purchase_Cancelled and leaves transactionState unchanged. Purchases are re-enabled
	/// in every case.
	/// </summary>
	public void PurchaseTransactionOver()
	{
		switch(this.transactionState)
		{
		case States.Purchase_Completed:
			this.nextState = this.transactionState;
			this.transactionState = States.Invalid;
			break;
		case States.Purchase_Cancelled:
		case States.Purchase_Failed:
			this.nextState = this.transactionState;
			this.transactionState = States.Invalid;
			break;
		case States.Invalid:
		case States.Buying:
		default:
			this.nextState = States.Purchase_Cancelled;
			break;
		}
		m_CanInitiatePurchase = true;
	}

	/// <summary>
	/// Each restored name goes through the same unlock path and sends its own Purchase_Completed.
	/// With an empty list, only transactionState changes.
	/// </summary>
	public void RestoreCompleteCallback(List<string> restoredProductNames)
	{
		this.transactionState = DownloadableStore.States.Purchase_Completed;
		foreach(string s in restoredProductNames)
		{
			TransactionCompleteCallback(s);
		}
	}
		
	/// <summary>
	/// Observers are notified even when the name is not registered.
	/// </summary>
	public void DownloadCompleteCallback(string productName)
	{
		if (m_StoreProducts.ContainsKey(productName)) 
		{			
			DownloadableStoreProduct product = GetProduct(productName);			
			product.IsDownloaded = true;
		}
		
		sTransaction download = new sTransaction ();
		download.result = States.Download_Completed;
		download.productName = productName;
		NotifyObservers (download);
	}

	/// <summary>
	/// Clearing the flag that DownloadProduct set before the transfer makes a retry possible. The
	/// error text is not passed on to observers.
	/// </summary>
	public void DownloadFailureCallback(string productName, string error)
	{
		if (m_StoreProducts.ContainsKey(productName))
		{
			GetProduct(productName).IsDownloaded = false;
		}
		
		sTransaction download = new sTransaction();
		download.result = States.Download_Failed;
		download.productName = productName;
		NotifyObservers(download);
	}

	/// <summary>
	/// Returns null for unknown names; callers that check ContainsKey first can rely on a stored
	/// entry.
	/// </summary>
	public DownloadableStoreProduct GetProduct(string productName)
	{
		DownloadableStoreProduct returnValue = null;
		if (m_StoreProducts.ContainsKey(productName))
		{
            returnValue = m_StoreProducts[productName];
        }
		
		return returnValue;
	}
	
	/// <summary>
	/// If the device is online and purchases are not restricted but product information is not
	/// ready, nothing is queued and nobody is notified. Calling this again before Update runs
	/// replaces the queued name. The name is not checked against the registry.
	/// </summary>
	public void BuyProduct(string productName)
	{
		if (LandanoInternetReachability.Instance.IsInternetReachable && !InAppStore.Instance.IsPurchaseRestricted())
		{
			// Check we are ready to make a purchase at the moment
			if (InAppStore.Instance.IsProductInformationReady)
			{
				m_ProductToBuy = productName;
				nextState = States.Buying;
			}
		}
		else
		{
			sTransaction purchase = new sTransaction();
			purchase.result = (InAppStore.Instance.IsPurchaseRestricted())? States.Purchase_Restricted : States.Purchase_Failed;
			purchase.productName = productName;
			NotifyObservers(purchase);
		}
	}
	
	/// <summary>
	/// Sends Download_Failed for an unknown name, or for a product that is not local while offline.
	/// A product that is locked, not downloadable or already flagged as downloaded gets neither a
	/// request nor a notification.
	/// </summary>
	public void DownloadProduct(string productName)
	{
		if (m_StoreProducts.ContainsKey(productName)) 
		{			
			DownloadableStoreProduct product = GetProduct(productName);
			if (LandanoInternetReachability.Instance.IsInternetReachable || product.IsLocal)
			{
				if (product.IsUnlocked && product.IsDownloadable && !product.IsDownloaded)
				{
					// The product is flagged as downloaded before the transfer starts, which
					// blocks repeat requests until a failure clears it. Products stored locally
					// skip the network check.
					product.IsDownloaded = true;
					AssetDownloader.Instance.DownloadProduct (productName);
				}
			}
			else
			{
				sTransaction download = new sTransaction ();
				download.result = States.Download_Failed;
				download.productName = productName;
				NotifyObservers (download);
			}
		}
		else
		{
			sTransaction download = new sTransaction ();
			download.result = States.Download_Failed;
			download.productName = productName;
			NotifyObservers (download);
		}
	}
}
