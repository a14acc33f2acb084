/*
 * Boots the app. Awake starts telemetry and an expansion-file download, and every other service
 * waits in Init until that download reports success. Init sets up services, launches the flow at
 * SPLASH, and subscribes to store purchase and restore events. RestorePurchases starts a restore
 * together with a spinner and a 7-second timer. Each restore callback stops the timer and hides
 * the spinner, and the timer itself shows a "taking longer" popup if it fires first. OnDestroy
 * detaches the same handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia;
using TelraTia.Extensions;

public class AppLauncherMenu : MonoBehaviour 
{
	private const int COMPLETION_PROMPT_BEFORE_RATE_THIS_APP = 0;

	private bool 								m_IsShowingSpinner = false;
	/// <summary>
	/// Seconds the restore may run before ConnectionTimeOut hides the spinner and shows the
	/// slow-connection popup.
	/// </summary>
	private readonly float 						INTERNET_CONNECTION_TIMEOUT = 7f;
	private PackageStoreMelvaRioListener 		m_PackageStoreMelvaRioListener;
	private PackageStoreDownloadObserver 		m_PackageStoreDownloadObserver;
	private TelraTia.Extensions.StoppableCoroutine		m_ConnectionTimeOutCoroutine = null;
	
	private void Awake() 
	{
		InitFlurry();

		OBBDownloader.Instance.Init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		// Init runs only from this event, so nothing after telemetry is set up unless the download
		// succeeds.
		OBBDownloader.Instance.m_DownloadSucceeded += new OBBDownloader.DownloadSuccessDelegate(Init);
		OBBDownloader.Instance.DownloadOBB();

	}

	private void OnDestroy()
	{
		m_PackageStoreMelvaRioListener = null;
		m_PackageStoreDownloadObserver = null;
		
		// Handlers are removed only when the store and downloader instances exist. Stopping the
		// timer here keeps its popup from firing after this object is gone.
		if (!InAppStore.IsInstanceNull)
		{
			InAppStore.Instance.m_PurchaseSucceeded -= PurchaseSuccess;
			InAppStore.Instance.m_RestoreInitiated -= OnRestorePurchasesInitiated;
			InAppStore.Instance.m_RestoreCancelled -= OnRestorePurchasesCancelled;
			InAppStore.Instance.m_RestoreFailed -= OnRestorePurchasesFailed;
			InAppStore.Instance.m_RestoreSucceeded -= OnRestorePurchasesSucceeded;
		}
		if (!OBBDownloader.IsInstanceNull)
		{
			OBBDownloader.Instance.m_DownloadSucceeded -= Init;
		}
		StopTimeOutCoroutine();
	}
	
	public void RestorePurchases()
	{
		// Calls made while a restore is already in progress are ignored. Without internet, only
		// the no-internet popup is shown and no timer or spinner starts.
		if (!InAppStore.Instance.IsRestoringPurchases)
		{
			if (!LandanoInternetReachability.Instance.IsInternetReachable)
			{
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("PopUpToDisplay", "NO_INTERNET");
				FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", param);
			}
			else
			{
				StartTimeOutCoroutine();
				ShowSpinner(true);
				InAppStore.Instance.RestorePurchases();
			}
		}
	}

	#region Init 

	private void Init()
	{		
		InitTransactionConnectionObserver();
		LoadAssetBundleEditorPath();
		DataServerClient.Instance.Initialize("RalvezaHouseOfPuzzlesGooglePlay", LocalizationManager.Instance.Language);
		InitMoreApps();
		InitChartboost();
		LandanoInternetReachability.Instance.Initialize();
		InitParse();
		LocalizationManager.Instance.InitWithSavedLanguage();
		CameraManager.Init();
		
		// The flow is launched before rating, ads, social, store and purchase events are set up,
		// so those become ready during the splash.
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		
		InitRateThisApp();
		InitAudio();
		InitAdMob();
		InitFacebook();
		InitMelvaRio ();
		InitPackageStoreDownloadObserver ();
		InitInAppStore ();
		AppsFlyerPlugin.Instance.Initialize (RalvezaCst.APPIRATER_APP_ID, "YOUR_APPSFLYER_DEV_KEY");
	}

	private void InitPackageStoreDownloadObserver()
	{
		m_PackageStoreDownloadObserver = new PackageStoreDownloadObserver();
		m_PackageStoreDownloadObserver.Init();
	}
	
	/// <summary>
	/// Creates two standalone objects that carry the store download and transaction observer
	/// components.
	/// </summary>
	private void InitTransactionConnectionObserver()
	{
		GameObject iapDownloader = new GameObject(typeof(DownloadableStore).Name);
		if (iapDownloader != null)
		{
			iapDownloader.AddComponent<DownloadableStore>();
		}
		
		GameObject transactionConnectionObserver = new GameObject(typeof(TransactionConnectionObserver).Name);
		if (transactionConnectionObserver != null)
		{
			transactionConnectionObserver.AddComponent<TransactionConnectionObserver>();
		}
	}

	private void InitChartboost()
	{
		ChartboostPlugin.Instance.Init();
		ChartboostInterstitialManager.Instance.CacheAllInterstitials();
	}

	private void InitMoreApps()
	{
		MoreAppsManager.Instance.Initialize ("Prefabs/MoreApps/MoreAppsButton", RalvezaCst.MORE_APPS_DEFAULT_CONFIG_FILE);
	}
	
	private void InitAudio()
	{
	}
	
	private void InitFacebook()
	{
		// Facebook and the feature set up in InitMelvaRio are both skipped when
		// RalvezaCst.MELVARIO_FEATURE_ENABLED is false.
		if (RalvezaCst.MELVARIO_FEATURE_ENABLED)
		{
			FacebookWrapper.InitializeFacebook(Utils.GetNativeApplicationName(), "YOUR_FACEBOOK_APP_ID");
		}
	}
	
	private void LoadAssetBundleEditorPath()
	{
	}

	private void InitParse()
	{
		ParseWrapper.InitializeParse("YOUR_PARSE_APPLICATION_ID", "YOUR_PARSE_CLIENT_KEY");
	}
	
	private void InitFlurry()
	{
		FlurryTracking.Instance.Initialize(RalvezaCst.FLURRY_KEY);
	}

	private void InitRateThisApp()
	{
		RateThisAppManager.Instance.Initialize(RalvezaCst.APPIRATER_APP_ID, COMPLETION_PROMPT_BEFORE_RATE_THIS_APP);
	}
	
	private void InitMelvaRio()
	{
		if (RalvezaCst.MELVARIO_FEATURE_ENABLED)
		{
			string melvaRioId = RalvezaCst.MELVARIO_APP_ID;
			string locale = LocalizationManager.Instance.Language;
			MelvaRioManager.Instance.Initialize(melvaRioId, locale, 3);
			MelvaRioManager.Instance.ParsePassword = "FACEBOOK";
			
			m_PackageStoreMelvaRioListener = new PackageStoreMelvaRioListener();
			m_PackageStoreMelvaRioListener.Init();
		}
	}
	
	private void InitAdMob()
	{

		AdMob.Initialize("YOUR_ADMOB_CONVERSION_ID" ,"YOUR_ADMOB_LAUNCH_LABEL" , "0" );
		AdMob.RegisterEventForKey("RosiePack", "YOUR_ADMOB_ROSIE_PACK_LABEL", "0");
		AdMob.RegisterEventForKey("MomDadPack", "YOUR_ADMOB_MOM_DAD_PACK_LABEL", "0");
		AdMob.RegisterEventForKey("BathroomPack", "YOUR_ADMOB_BATHROOM_PACK_LABEL", "0");
		AdMob.RegisterEventForKey("KitchenPack", "YOUR_ADMOB_KITCHEN_PACK_LABEL", "0");
		AdMob.RegisterEventForKey("LivingRoomPack", "YOUR_ADMOB_LIVING_ROOM_PACK_LABEL", "0");
		AdMob.RegisterEventForKey("AllPacks", "YOUR_ADMOB_ALL_PACKS_LABEL", "0");
		AdMob.RegisterEventForKey("JOIN_MELVARIO", "YOUR_ADMOB_JOIN_CLUB_LABEL", "0");
	}
	
	private void InitInAppStore()
	{
		// Each handler added here has a matching removal in OnDestroy. Keep the two lists in step.
		InAppStore.Instance.m_PurchaseSucceeded += PurchaseSuccess;
		InAppStore.Instance.m_RestoreInitiated += OnRestorePurchasesInitiated;
		InAppStore.Instance.m_RestoreCancelled += OnRestorePurchasesCancelled;
		InAppStore.Instance.m_RestoreFailed += OnRestorePurchasesFailed;
		InAppStore.Instance.m_RestoreSucceeded += OnRestorePurchasesSucceeded;
	}
	
	#endregion
	
	#region TimeOut Request Launcher 
	
	private void StopTimeOutCoroutine()
	{
		if (m_ConnectionTimeOutCoroutine != null)
		{			
			m_ConnectionTimeOutCoroutine.Stop();
			m_ConnectionTimeOutCoroutine = null;
		}	
	}
	
	private void StartTimeOutCoroutine()
	{
		// Stopping first means only one timer runs, so a second restore restarts the 7-second
		// window instead of adding another popup.
		StopTimeOutCoroutine();
		if (m_ConnectionTimeOutCoroutine == null)
		{
			m_ConnectionTimeOutCoroutine = this.StartStoppableCoroutine(ConnectionTimeOut(), true);
		}
	}

	#endregion

	
	#region RestoreProductsCallbacks 
	
	/// <summary>
	/// Any successful purchase turns off interstitial ads.
	/// </summary>
	private void PurchaseSuccess(string productName)
	{
		ChartboostPlugin.Instance.DisableInterstitials ();
	}

	private void OnRestorePurchasesInitiated()
	{
	}
	
	private void OnRestorePurchasesCancelled()
	{
		StopTimeOutCoroutine();
		ShowSpinner(false);
	}
	
	/// <summary>
	/// A failed restore is reported with the "no purchases" message.
	/// </summary>
	private void OnRestorePurchasesFailed()
	{
		StopTimeOutCoroutine();
		ShowSpinner(false);

		Utils.ShowNativePopup(LocalizationManager.Instance.GetLocalizedString("STORE_RESTORE_BTN"), LocalizationManager.Instance.GetLocalizedString("RESTORE_NOPURCHASES_MSG"), LocalizationManager.Instance.GetLocalizedString("CONFIRM_BUTTON_MSG"), null, null);
	}
	
	private void OnRestorePurchasesSucceeded(List<string> restoredProductNames)
	{
		// Ads are turned off only if at least one product was restored. The success popup is shown
		// even when the list is empty.
		if (restoredProductNames.Count > 0)
		{
			ChartboostPlugin.Instance.DisableInterstitials ();
		}
		StopTimeOutCoroutine();
		ShowSpinner(false);
		
		Utils.ShowNativePopup(LocalizationManager.Instance.GetLocalizedString("STORE_RESTORE_BTN"), LocalizationManager.Instance.GetLocalizedString("RESTORE_SUCCESS_MSG"), LocalizationManager.Instance.GetLocalizedString("CONFIRM_BUTTON_MSG"), null, null);
	}
	
	#endregion
	
	#region TimeOut 
	
	private IEnumerator ConnectionTimeOut()
	{
		// The restore itself is not cancelled. Only the spinner is hidden and the popup shown. If
		// a restore callback arrives first, it stops this coroutine.
		yield return new WaitForSeconds(INTERNET_CONNECTION_TIMEOUT);
		
		ShowSpinner(false);
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("PopUpToDisplay", "RESTORE_TAKINGLONGER_MSG");
		FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", param);
	}
	
	#endregion

	private void ShowSpinner(bool showSpinner)
	{
		if (showSpinner)
		{
			Utils.ShowSpinner(true, true);
			m_IsShowingSpinner = true;
		}
		else if (!showSpinner && m_IsShowingSpinner)
		{
			Utils.ShowSpinner(false);
			m_IsShowingSpinner = false;
		}
	}
}
