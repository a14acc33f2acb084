/*
 * Drives the house menu and the progress bars of house buttons whose content is still downloading.
 * Start subscribes this object to every touchable in _subjectsList, to the downloadable store and
 * to the in-app store's restore event, then starts FillLoadingBar. That coroutine disables each
 * matching button, shows its bar, and feeds it progress every frame until the downloader's list is
 * empty. While the coroutine runs, Update shows a no-internet popup after 30 seconds without a
 * connection. OnNotify records which room was chosen, logs telemetry and restarts the coroutine on
 * store changes, and OnDestroy undoes the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseMenuController : MonoBehaviour, IObserver
{	
	public enum ButtonIDs
	{
		BtnRosiesRoom = 1,
		BtnParentsRoom = 2,
		BtnKitchen = 3,
		BtnLivingRoom = 4,
		BtnBathroom = 5,
		BtnMoreFun = 6,
		BtnSettings = 7,
		BtnStore = 8
	}
	
	/// <summary>
	/// Counted in seconds of unbroken unreachability, because Update refills the countdown whenever
	/// the connection comes back.
	/// </summary>
	private const float TIME_BEFORE_SHOWING_POPUP_INTERNET_UNREACHABLE = 30.0f;
		
	public List<BaseTouchable> _subjectsList;
	
	/// <summary>
	/// Set only while FillLoadingBar is running, so the popup countdown cannot start when no
	/// download is in progress.
	/// </summary>
	private bool m_haveToShowPopupOnInternetUnreachable = false;
	private float m_RemainigTimeBeforeShowingPopupInternetUnreachable = TIME_BEFORE_SHOWING_POPUP_INTERNET_UNREACHABLE;
	/// <summary>
	/// Holds buttons that had a download in progress when FillLoadingBar ran, for
	/// UpdateDownLoadedPacksInMenu to re-enable later.
	/// </summary>
	private List<HouseButton> _houseButtons;
	
	/// <summary>
	/// Starts false in Start and becomes true once FillLoadingBar has prepared the buttons; a
	/// restart of the coroutine does not set it back to false.
	/// </summary>
	public bool HasInitiatedLoadingBar { get; private set; }

	private void Start()
	{
		// Subscribes to each non-null touchable so its fire events reach OnNotify; the priority
		// argument is not read.
		RegisterSubjectsList(0);

        // The user left the home screen. Reset any progress they were in the process
        // of making in the last puzzle.
        SaveManager.Instance.ResetLastCompletedPuzzle();

		// Must exist before the next line, because StartCoroutine runs FillLoadingBar up to its
		// first yield at once, and that part adds to this list.
		_houseButtons = new List<HouseButton>();
		HasInitiatedLoadingBar = false;
		// Started by name so that StopCoroutine("FillLoadingBar") in OnNotify can find and stop
		// it.
		StartCoroutine("FillLoadingBar");
		DownloadableStore.Instance.RegisterObserver(this);
		InAppStore.Instance.m_RestoreSucceeded += OnRestorePurchasesSucceeded;
	}

	private void Update()
	{
		// For example, at 60 frames per second a deltaTime of about 0.0167 drains the 30 seconds
		// after roughly 1800 unbroken unreachable frames.
		if(m_haveToShowPopupOnInternetUnreachable)
		{
			if(!LandanoInternetReachability.Instance.IsInternetReachable)
			{
				m_RemainigTimeBeforeShowingPopupInternetUnreachable -= Time.deltaTime;
				if(m_RemainigTimeBeforeShowingPopupInternetUnreachable < 0)
				{
					Dictionary<string, object> lParameters = new Dictionary<string, object>();
					lParameters.Add("PopUpToDisplay", "NO_GOOD_CONNECTION");
					FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", lParameters);
					// Clearing the flag limits this to one popup per run of FillLoadingBar.
					m_haveToShowPopupOnInternetUnreachable = false;
					m_RemainigTimeBeforeShowingPopupInternetUnreachable = TIME_BEFORE_SHOWING_POPUP_INTERNET_UNREACHABLE;
				}
			}
			else
			{
				m_RemainigTimeBeforeShowingPopupInternetUnreachable = TIME_BEFORE_SHOWING_POPUP_INTERNET_UNREACHABLE;
			}
		}
	}
	
	/// <summary>Downloading of new asset.</summary>
	private IEnumerator FillLoadingBar()
	{
		//when we enter this methods we have to show the popup
		m_haveToShowPopupOnInternetUnreachable = true;
        
        // First pass: for each product, Find returns the first touchable whose HouseButton has an
        // m_Product equal to the product name, or null.
        for (int i = 0; i < AssetDownloader.Instance.ProductsDownloading.Count; ++i)
        {
            AssetDownloader.sProduct product = AssetDownloader.Instance.ProductsDownloading[i];
            var productButton = _subjectsList.Find(c => c.GetComponent<HouseButton>() != null &&c.GetComponent<HouseButton>().m_Product.Equals(product.name)); 
            if (productButton != null)
            {
                _houseButtons.Add((HouseButton)productButton);
                // Only buttons that have a bar are disabled and marked not activated; buttons
                // without one are still kept in _houseButtons.
                if (productButton.GetComponent<HouseButton>()._Bar != null)
                {
                    productButton.GetComponent<HouseButton>().SetEnabled(false);
                    productButton.GetComponent<HouseButton>().LoadingBar.gameObject.SetActiveRecursivelyPre4(true);
                    productButton.GetComponent<HouseButton>().m_Activated = false;
                }
            }
        }

		HasInitiatedLoadingBar = true;
        
		// Count is read again each frame, so the loop ends once the downloader empties its list;
		// buttons are looked up again each frame because the list can change.
		while (AssetDownloader.Instance.ProductsDownloading.Count > 0)
        {
            for (int i = 0; i < AssetDownloader.Instance.ProductsDownloading.Count; ++i)
            {
            	AssetDownloader.sProduct product = AssetDownloader.Instance.ProductsDownloading[i];
                var productButton = _subjectsList.Find(c => c.GetComponent<HouseButton>() != null && c.GetComponent<HouseButton>().m_Product.Equals(product.name)); 
                if (productButton != null && productButton.GetComponent<HouseButton>()._Bar != null)
                   productButton.GetComponent<HouseButton>()._Bar.UpdateLoadingBar(product.percentDone);
            }			
			yield return null;
		}
		// With every download finished, the popup is switched off and the countdown is given its
		// full time back.
		m_haveToShowPopupOnInternetUnreachable = false;
		m_RemainigTimeBeforeShowingPopupInternetUnreachable = TIME_BEFORE_SHOWING_POPUP_INTERNET_UNREACHABLE;
	}
	
	/// <summary>
	/// Initialize the loading bars.
	/// </summary>
	public void ActivateLoadingBars()
	{
		StartCoroutine("FillLoadingBar");
	}

	/// <summary>
	/// Updates the down loaded packs in menu.
	/// </summary>
	public void UpdateDownLoadedPacksInMenu()
	{
		//assure safety
		if(_houseButtons == null)
			return;
		
		// A button comes back only when the store knows its product and reports it as downloaded;
		// its bar is hidden and its state refreshed before it is enabled.
		foreach(HouseButton hb in _houseButtons)
		{
			//if has a product and it is downloaded
			if(DownloadableStore.Instance.GetProduct(hb.m_Product) != null &&
				DownloadableStore.Instance.GetProduct(hb.m_Product).IsDownloaded)
			{
	            // Hide our loading bar
	            if (hb.LoadingBar != null)
	            	hb.LoadingBar.gameObject.SetActiveRecursivelyPre4(false);
				hb.GetComponent<HouseButton>().m_Activated = true;
                hb.UpdateButtonState();

	            hb.SetEnabled(true);
			}
		}
	}

    public void OnDestroy()
    {
        if (_subjectsList != null)
        {
            _subjectsList.Clear();
            _subjectsList = null;
        }
        if (_houseButtons != null)
        {
            _houseButtons.Clear();
            _houseButtons = null;
        }
        // Each singleton is checked with IsInstanceNull before it is used here.
        if (!DownloadableStore.IsInstanceNull)
        {
            DownloadableStore.Instance.UnregisterObserver(this);
        }
        StopAllCoroutines();
        if (!SaveManager.IsInstanceNull)
        {
            SaveManager.Instance.m_IsFromTitleScreen = false;
        }
        if (!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.m_RestoreSucceeded -= OnRestorePurchasesSucceeded;
        }
        
    }

	//redirects notifications to other methods
	public void OnNotify(ISubject aSubject, object aArgs)
	{
		// User click on any houses button
		if (aSubject is HouseButton)
		{
			// Only the fire state counts; any other touch state from a house button is ignored.
			if ( ((int)aArgs) == ((int)(BaseTouchable.BaseTouchableState.isFire)) )
			{
				HouseButton hb = aSubject as HouseButton;
				// Maps the room buttons to HouseButtonSelected indices; MoreFun and any other ID
				// leave the saved index unchanged.
				switch(hb.m_UIButtonID)
				{
					case (int)ButtonIDs.BtnRosiesRoom:
						SaveManager.Instance.SetHouseButtonIndex((int)HouseButton.HouseButtonSelected.RosieButton);
						break;
					case (int)ButtonIDs.BtnParentsRoom:
						SaveManager.Instance.SetHouseButtonIndex((int)HouseButton.HouseButtonSelected.ParentsButton);
						break;
					case (int)ButtonIDs.BtnKitchen:
						SaveManager.Instance.SetHouseButtonIndex((int)HouseButton.HouseButtonSelected.KitchenButton);
						break;
					case (int)ButtonIDs.BtnLivingRoom:
						SaveManager.Instance.SetHouseButtonIndex((int)HouseButton.HouseButtonSelected.LivingRoomButton);
						break;
					case (int)ButtonIDs.BtnBathroom:
						SaveManager.Instance.SetHouseButtonIndex((int)HouseButton.HouseButtonSelected.BathroomButton);
						break;
					default:
						break;
				}
			} 
        }
		else if(aSubject is ActionUIButton)
		{
			if(((int)aArgs) == ((int)(BaseTouchable.BaseTouchableState.isFire)))
			{
                ActionUIButton lActionUIButton = aSubject as ActionUIButton;
                // Only Settings and Store are logged, but every fired ActionUIButton hides the
                // more-apps button.
                switch(lActionUIButton.m_UIButtonID)
                {
                    case (int)ButtonIDs.BtnSettings:
                        LandanoTelemetryWrapper.LogEvent("HouseScene_SettingButton");
                        break;
                    case (int)ButtonIDs.BtnStore:
                        LandanoTelemetryWrapper.LogEvent("HouseScene_StoreButton");
                        break;
                }
                MoreAppsManager.Instance.HideMoreAppsButton();
            }
        }
		else if(aSubject is MelvaRioActionUIButton)
		{
			if(((int)aArgs) == ((int)(BaseTouchable.BaseTouchableState.isFire)))
			{
                MoreAppsManager.Instance.HideMoreAppsButton();
            }
        }
		else if (aSubject is DownloadableStore) // Update state of Dowmload Button on each change done in the DownloadableStore
        {
            // A change in the store restarts the coroutine, so the bars are rebuilt for the
            // current download list.
            StopCoroutine("FillLoadingBar");
            StartCoroutine("FillLoadingBar");
        }
    }
	
	#region Private methods
	/// <summary>
	/// Register the subject list.
	/// </summary>
	/// <param name="priority">Priority.</param>
	private void RegisterSubjectsList(int priority)
	{
		// The foreach casts each entry to Subject; null entries are skipped.
		foreach(Subject subject in _subjectsList)
		{
			if (subject != null)
				subject.RegisterObserver(this);		
		}
	}

	#endregion


    private void OnRestorePurchasesSucceeded(List<string> restoredProductNames)
    {
        // A restore reloads the whole house menu rather than updating the buttons in place.
        FlowManager.Instance.TriggerAction("RELOAD_HOUSE_MENU");
    }
}
