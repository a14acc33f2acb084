using UnityEngine;
using System;
using com.parse;

/// <summary>
///	Entry point to show MelvaRio.
///	</summary> 
public class MelvaRioManager : SubjectObserver
{
	/// <summary>
	/// Instance of MelvaRioManager
	/// <summary>
	private static MelvaRioManager	m_Instance = null;
	
	public event Action melvarioJoinedCallback;
	public event Action melvarioReadPermissionCallback;
	public event Action melvarioPublishPermissionCallback;
	
	/// <summary>
	/// Save key for IS_MELVARIO_MEMBER
	/// <summary>
	private const string MELVARIO_SAVE_KEY = "IS_MELVARIO_MEMBER";

	/// <summary>
	/// Save key for MELVARIO_INIT_COUNT
	/// <summary>
	private const string MELVARIO_INIT_COUNT_SAVE_KEY = "MELVARIO_INIT_COUNT";

	/// <summary>
	/// Subscription channel for push identification
	/// <summary>
	private const string	MELVARIO_PUSH_CHANNEL			= "MelvaRioMembers";
	
	/// <summary>
	/// Save key for IsUserLoggedIn
	/// <summary>
	private const string IS_USER_LOGGED_IN_KEY = "IsUserLoggedIn";

	/// <summary>
	/// Default init count to show "join melvario" popup
	/// <summary>
	private const int DEFAULT_INIT_COUNT_TO_SHOW_POPUP = 3;

	/// <summary>
	/// Default password for user authentication, if not set will be "Facebook"
	/// <summary>
	private const string MELVARIO_DEFAULT_PARSE_PASSWORD = "Facebook";
	
	/// <summary>
	/// Indicates to the view to show a loader
	/// <summary>
	public const string CAN_SHOW_LOGIN_NOTIFY_STRING = "CanShowLogin";
	
	/// <summary>
	/// Indicates to the view to show congrats
	/// <summary>
	public const string CAN_SHOW_CONGRATULATIONS_VIEW_STRING = "CanShowCongratulations";

	/// <summary>
	///	Indicates that the publish permission have been successfully granted for the current Facebook session (if there was no preexisting publish permissions).
	///	</summary>
	public const string CAN_PUBLISH_RECEIVED_STRING = "CanPublishReceived";
	
	/// <summary>
	///	Indicates that the share has been successfully completed.
	///	</summary>
	public const string SHARE_SUCCEEDED_STRING = "ShareSucceeded";
	
	private const string FACEBOOK_SHARE_APPLINK = "CONGRATULATIONS_SHARE_APPSTORELINK";
	private const string FACEBOOK_SHARE_IMAGE_URL = "CONGRATULATIONS_SHARE_IMAGE_URL";
	private const string FACEBOOK_SHARE_CAPTION = "CONGRATULATIONS_SHARE_CAPTION";
	private const string FACEBOOK_SHARE_DESCRIPTION = "CONGRATULATIONS_SHARE_DESCRIPTION";
	private const string FACEBOOK_SHARE_ACTION_NAME = "CONGRATULATIONS_SHARE_ACTION_NAME";

	private const string MELVARIO_SERVER_URL = "http://www.club-server.example/melvario/";

	private const string INTERNET_REQUIRED_MESSAGE_DEFAULT_ACTION = "SHOW_NO_INTERNET_POPUP";

	public enum eErrors
	{
		NO_ERROR,
		NETWORK_CONNECTION,
		FEED_ERROR,
	}

	/// <summary>
	/// Indicates if user is a MelvaRio member
	/// </summary>
	private bool m_IsMelvaRioMember;
	public bool IsMelvaRioMember
	{
		get
		{
			return m_IsMelvaRioMember;
		}
		set
		{
			m_IsMelvaRioMember = value;
			// Every assignment persists immediately, including assigning the value it already
			// holds.
			SaveManager.Instance.Save(MELVARIO_SAVE_KEY, m_IsMelvaRioMember);
		}
	}

	/// <summary>
	/// Serverside feed url
	/// </summary>
	private string m_FeedUrl;

	/// <summary>
	/// Feed
	/// </summary>
	private MelvaRioFeed m_Feed;
	public MelvaRioFeed Feed
	{
		get
		{
			return m_Feed;
		}
	}

	/// <summary>
	/// Background prefab
	/// </summary>
	private GameObject m_Background;

	/// <summary>
	/// Parse password
	/// </summary>
	public string ParsePassword
	{
		get
		{
			return m_ParsePassword;
		}
		set
		{
			m_ParsePassword = value;
		}
	}
		
	/// <summary>
	/// Landano loading prefab
	/// </summary>
	private GameObject m_Loading;

	/// <summary>
	/// View from which BC was launched
	/// </summary>
	private string m_ExitView;
	
	/// <summary>
	/// Action to launch from which BC was launched
	/// </summary>
	private string m_ExitAction;

	public eErrors ErrorID
	{
		get
		{
			return m_ErrorType;
		}
	}

	private eErrors m_ErrorType;

	private bool m_IsUserLoggedIn;

	/// <summary>
	/// Indicates if user is currently logged in
	/// </summary>
	public bool IsUserLoggedIn
	{
		get;
		private set;
	}

	/// <summary>
	/// User first name, null if unknown
	/// </summary>
	public string UserFirstName
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Url to user fb picture, null if unknown
	/// </summary>
	public string UserPictureUrl
	{
		get;
		private set;
	}

	public string InternetRequiredMessageAction
	{
		get;
		set;
	}

	public static bool IsInstanceNull
	{
		get { return (m_Instance == null); }
	}

	/// <summary>
	/// Singleton accessor, creates the manager on first use
	/// </summary>
	public static MelvaRioManager Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new GameObject("MelvaRioManager").AddComponent<MelvaRioManager>();
			}
			return m_Instance;
		}
	}
	
	/// <summary>
	/// Parse user object password
	/// </summary>
	private string m_ParsePassword;

	/// <summary>
	/// Store the base of the url to which the native e-commerce popup is linking to
	/// </summary>
	private string m_BaseUrl;

	private string m_Device;

	private string m_AppId;

	private string m_Version;
	
	private string m_PlatformVersion;

	private string m_Lang;

	/// <summary>
	/// Indicate if user has been warned melvario exists (only first occurence with condition)
	/// <summary>
	private int m_InitCount;

	/// <summary>
	/// Indicate if join popup has been shown at a least once
	/// <summary>
	private bool m_JoinPopupHasBeenShown;

	/// <summary>
	/// To know whether or not we asked for new read permissions (every app launch, we need to ask again if user was MelvaRioMember)
	/// </summary>
	private bool m_DidAskForNewReadPermissions;
	
	/// <summary>
	/// Default action to trigger to show the popup allowing to join the melvario.
	/// </summary>
	private string m_ShowPopupAction = "SHOW_MELVARIO_POPUP";

	/// <summary>
	/// Callback called when internet reachability changed
	/// </summary>
	private LandanoInternetReachability.OnReacheabiltyChanged m_InternetReachabilityCallback = null;

	public bool IsMelvaRioOpen
	{
		get;
		protected set;
	}

	protected MelvaRioManager() 
	{
	}

	/// <summary>
	/// Initialize the manager with feed url
	/// </summary>
	/// <param name="feedUrl">The url to request the feed from the server</param>
	/// <param name="showPopupInitCount">Init occurence to require (number of games played), if 0 user will always see popup</param>
	public void Initialize(string feedUrl, int showPopupInitCount = DEFAULT_INIT_COUNT_TO_SHOW_POPUP)
	{
		// Reads the saved flag straight into the field, bypassing the property setter so loading
		// does not write the value back.
		m_IsMelvaRioMember = SaveManager.Instance.Load(MELVARIO_SAVE_KEY, false);
		m_FeedUrl = feedUrl;
		// Only fills a default, so a password set before Initialize is kept.
		if(m_ParsePassword == null)
		{
			m_ParsePassword = MELVARIO_DEFAULT_PARSE_PASSWORD;	
		}

		if(InternetRequiredMessageAction == null)
		{
			InternetRequiredMessageAction = INTERNET_REQUIRED_MESSAGE_DEFAULT_ACTION;
		}

		LandanoInternetReachability.Instance.Initialize();
		// Stored once here so the same delegate instance is passed to both RegisterCallback and
		// UnRegisterCallback.
		m_InternetReachabilityCallback = InternetStatusChange;

		if(showPopupInitCount > 0)
		{
			// Counter cycles 0..showPopupInitCount-1 across launches, starting from -1 so the
			// first launch stores 0. With the default of 3, launches give 0,1,2,0,... and the join
			// popup can only show when it is 0, so on the first launch and every third launch
			// after.
			m_InitCount = (SaveManager.Instance.Load(MELVARIO_INIT_COUNT_SAVE_KEY, -1) + 1) % showPopupInitCount;
			SaveManager.Instance.Save(MELVARIO_INIT_COUNT_SAVE_KEY, m_InitCount);
		}
		else
		{
			// A count of zero or below keeps the counter at 0, so the popup condition is met on
			// every launch; the modulo above is skipped, which also avoids a division by zero.
			m_InitCount = 0;
		}
	}
	
	/// <summary>
	/// Initialize the manager with several iformations so it can build itself the feed url
	/// </summary>
	/// <param name="device">Device "iOS" or "Android"</param>
	/// <param name="appId">Id of the app (ex: 1.5.0)</param>
	/// <param name="version">The app version</param>
	/// <param name="platformVersion">os version</param>
	/// <param name="lang">The selected language</param>
	/// <param name="showPopupInitCount">Init occurence to require (number of games played), if 0 user will always see popup</param>
	public void Initialize(string device, string appId, string version, string platformVersion, string lang, int showPopupInitCount = DEFAULT_INIT_COUNT_TO_SHOW_POPUP)
	{
		m_Device = device;
		m_AppId = appId;
		m_Version = version;
		m_PlatformVersion = platformVersion;
		m_Lang = lang;
		m_BaseUrl = MELVARIO_SERVER_URL;
		Initialize(BuildFeedUrl(), showPopupInitCount);
	}

	/// <summary>
	/// Initialize the manager with several iformations so it can build itself the feed url, device, version and platformversion are found automatically.
	/// </summary>
	/// <param name="appId">ID of the app (ex: 1.5.0)</param>
	/// <param name="lang">The selected language</param>
	/// <param name="showPopupInitCount">Init occurence to require (number of games played), if 0 user will always see popup</param>
	public void Initialize(string appId, string lang, int showPopupInitCount = DEFAULT_INIT_COUNT_TO_SHOW_POPUP)
	{
		m_Device = HardwareManager.Instance.HardwareDeviceType.ToString();
		m_AppId = appId;
		m_Version = Utils.GetNativeApplicationVersion();
		m_PlatformVersion = PlayerPrefs.GetString("hardwareSystemVersion");
		m_Lang = lang;
		m_BaseUrl = MELVARIO_SERVER_URL;
		Initialize(BuildFeedUrl(), showPopupInitCount);
	}

	/// <summary>
	///	Change language for server request consequently
	///	</summary>
	public void SetLanguage(string lang)
	{
		m_Lang = lang;
		SetFeedUrl(BuildFeedUrl());
	}
	
	/// <summary>
	///	Change base url for server request consequently, use to test with a local server
	///	</summary>
	public void SetBaseUrl(string baseUrl)
	{
		m_BaseUrl = baseUrl;
		SetFeedUrl(BuildFeedUrl());
	}
	
	/// <summary>
	///	Change app version for server request consequently
	///	</summary>
	public void SetVersion(string version)
	{
		m_Version = version;
		SetFeedUrl(BuildFeedUrl());
	}
	
	/// <summary>
	///	Starting point to show melvario.
	///	</summary>
	public bool LaunchMelvaRio(string viewName, string actionName = "")
	{
		if(!LandanoInternetReachability.Instance.IsInternetReachable)
		{
			// Nothing is created or registered when offline; the caller reads ErrorID to learn why
			// false was returned.
			m_ErrorType = eErrors.NETWORK_CONNECTION;
			return false;
		}

		// Members are treated as having already asked for read permissions this launch, so
		// AfterMinimalInfoReceived will not ask again for them.
		m_DidAskForNewReadPermissions = (Instance.IsMelvaRioMember);
		m_ErrorType = eErrors.NO_ERROR;
		FlowManager.Instance.LaunchWithAction("XML/MelvaRioFlow", "MELVARIO_ENTRY_VIEW", /*launchloading=*/false, /*launchdelayedexit=*/true, null, string.Empty);
		m_ExitView = viewName;
		m_ExitAction = actionName;

		m_Feed = new GameObject("MelvaRioFeed").AddComponent<MelvaRioFeed>();
		m_Feed.FeedUrl = m_FeedUrl;

		TrySilentFacebookLogin();

		// The flow's loading prefab is taken away while the club is open and handed back in
		// CloseMelvaRio.
		if(null != FlowManager.Instance.m_LoadingPrefab)
		{
			m_Loading = FlowManager.Instance.m_LoadingPrefab;
			FlowManager.Instance.m_LoadingPrefab = null;
			GameObject.DestroyImmediate(FlowManager.Instance.m_LoadingInstance);
			FlowManager.Instance.m_LoadingInstance = null;
		}
		
		m_Background = GameObject.Instantiate(Resources.Load("Prefabs/MelvaRioBackground")) as GameObject;

		// Registered on launch and unregistered on close, so a dropped connection closes the club
		// only while it is open.
		LandanoInternetReachability.Instance.RegisterCallback(m_InternetReachabilityCallback);

		IsMelvaRioOpen = true;

		return true;
	}

	/// <summary>
	///	Closes melvario
	///	</summary>
	public void CloseMelvaRio(eErrors error = eErrors.NO_ERROR)
	{
		IsMelvaRioOpen = false;

		LandanoInternetReachability.Instance.UnRegisterCallback(m_InternetReachabilityCallback);

		// Parenting to the current view ties the background and feed lifetime to that view.
		m_Background.transform.parent = FlowManager.Instance.CurrentView.transform;

		m_Feed.CleanupFeed();
		m_Feed.transform.parent = FlowManager.Instance.CurrentView.transform;

		if(null != m_Loading)
		{
			FlowManager.Instance.m_LoadingPrefab = m_Loading;
			m_Loading = null;
		}
		
		Utils.ShowSpinner(false, /*blocking_touch=*/false);

		FlowManager.Instance.LaunchWithAction("XML/Flow", m_ExitView, false, false, null, m_ExitAction);

		// Set after the exit flow is launched, so the error is what ErrorID reports once the club
		// has closed.
		m_ErrorType = error;
	}

	public void CloseMelvaRio(string exitView, string exitAction = "")
	{
		m_ExitView = exitView;
		m_ExitAction = exitAction;

		CloseMelvaRio(eErrors.NO_ERROR);
	}

	public bool ShowJoinMelvaRioPopupOnCondition()
	{
		bool result = false;
		// The popup shows at most once per manager lifetime, and only for non-members who are
		// online on a launch whose counter is 0.
		if(!IsMelvaRioMember && !m_JoinPopupHasBeenShown && LandanoInternetReachability.Instance.IsInternetReachable && m_InitCount == 0)
		{
			FlowManager.Instance.TriggerAction(m_ShowPopupAction);
			m_JoinPopupHasBeenShown = true;

			result = true;
		}

		return result;
	}

	public void ChangeShowPopupActionTo(string actionKey)
	{
		m_ShowPopupAction = actionKey;
	}

	public void TriggerInternetRequiredMessageAction()
	{
		FlowManager.Instance.TriggerAction(InternetRequiredMessageAction);
	}
	
	/// <summary>
	///	Indicates that user just entered MelvaRio view
	///	</summary>
	public void JoinMelvaRio()
	{
		IsMelvaRioMember = true;

		RegisterToPushChannelForMelvaRio();
		
		NotifyObservers(CAN_SHOW_CONGRATULATIONS_VIEW_STRING);

		if(null != melvarioJoinedCallback)
		{
			melvarioJoinedCallback();
		}
	}

	public void RecordPurchaseInformationIfMelvaRioMember(string[] purchases)
	{
		if(IsMelvaRioMember && purchases!=null && purchases.Length>0)
		{
		    ParseDatabase.Instance.AddParseUserArrayData("Purchases", purchases, purchases.Length);
		    ParseDatabase.Instance.BackgroundSaveParseUser();
		}
	}

	public void FacebookLogin()
	{
		MemberLoggedIn(string.Empty);
	}

	public void FacebookLogout()
	{
		IsUserLoggedIn = false;
		UserFirstName = null;
		UserPictureUrl = null;

		m_BaseUrl = MELVARIO_SERVER_URL;
	}
	
	/// <summary>
	///	Request the publish permission for the current Facebook session if needed
	///	</summary>
	public void RequestNewPublishPermissions()
	{
	}
	
	/// <summary>
	/// Indicate is Facebook session has publish permissions, no permissions on unity platform
	/// <summary>
	/// <returns> True if user has the permissions </returns>
	public bool IsPublishPermissionGranted()
	{
		return true;
	}
	
	/// <summary>
	///	Shares to Facebook
	///	</summary>
	public void ShowShareDialog()
	{
	}
	
	public void AddBoughtPackages(string[] boughtPackages)
	{
	}
	
	public void InternetStatusChange(bool isReachable)
	{
		// Closes only when connectivity is lost and a current view exists, since closing reparents
		// objects under that view.
		if(!isReachable && FlowManager.Instance.CurrentView != null)
		{
			CloseMelvaRio(eErrors.NETWORK_CONNECTION);
		}
	}
	
	/// <summary>
	///	Tries to auto-login with pre-granted permissions
	///	</summary>
	protected void TrySilentFacebookLogin()
	{
	}
	
	/// <summary>
	///	Request new read permissions
	///	</summary>
	protected void RequestNewReadPermissions()
	{
	}
	
	// Callback for user is connected with either loginWithReadPermissions or loginWithPublishPermissions
	protected void MemberLoggedIn(string message)
	{
		IsUserLoggedIn = true;

		RequestMemberFirstName();
		RequestMemberPictureUrl();

		// JoinMelvaRio runs on the first login only; existing members are not sent the
		// congratulations again.
		if(!IsMelvaRioMember)
		{
			JoinMelvaRio();
		}
	}
	
	// Callback when there was a login error from loginWithReadPermissions
	protected void MemberLoginFailed(string message)
	{
		// A user cancel is silent; any other failure shows the network error popup.
		if(message == "user_cancelled")
		{
			return;
		}
	
		Utils.ShowNativePopup(m_Feed.TextForTitle("MELVARIO_NETWORK_FAIL_TITLE"),
			                      m_Feed.TextForTitle("MELVARIO_NETWORK_FAIL_MESSAGE"),
			                      m_Feed.TextForTitle("MELVARIO_OK_BUTTON"));
	}
	
	protected void RequestMemberFirstName()
	{
	}
	
	protected void RequestMemberPictureUrl()
	{
	}
	
	protected void MemberFirstNameReceived(string firstname)
	{
		if(firstname != "error")
		{
			UserFirstName = firstname;
			
			// Both name and picture must arrive, in either order, before AfterMinimalInfoReceived
			// runs; the text "error" counts as not received.
			if(UserPictureUrl != null && UserPictureUrl != "error")
			{
				AfterMinimalInfoReceived();
			}
		}
	}
	
	protected void MemberPictureUrlReceived(string url)
	{
		if(url  !=  "error")
		{
			UserPictureUrl = url;
			
			if(UserFirstName != null && UserFirstName != "error")
			{
				AfterMinimalInfoReceived();
			}
		}
	}
	
	protected void AfterMinimalInfoReceived()
	{
		NotifyObservers(CAN_SHOW_LOGIN_NOTIFY_STRING);
		// Asks for read permissions at most once per launch of the club.
		if(!m_DidAskForNewReadPermissions)
		{
			m_DidAskForNewReadPermissions = true;

			RequestNewReadPermissions();
		}
	}
	
	protected void AfterNewReadPermissionsRequest(string _void)
	{
		if(null != melvarioReadPermissionCallback)
		{
			melvarioReadPermissionCallback();
		}
	}
	
	protected void AfterNewPublishPermissionsRequest(string success)
	{
		// bool.Parse throws if the string is not "True" or "False", in any letter case.
		if(bool.Parse(success))
		{
			if(null != melvarioPublishPermissionCallback)
			{
				melvarioPublishPermissionCallback();
			}

			NotifyObservers(CAN_PUBLISH_RECEIVED_STRING);
		}
	}
	
	protected void ShareDialogReturn(string success)
	{
		if(bool.Parse(success))
		{
			NotifyObservers(SHARE_SUCCEEDED_STRING);
		}
	}

	private string BuildFeedUrl()
	{
		return m_BaseUrl + "?device=" + m_Device + "&appId=" + m_AppId + "&version=" + m_Version + "&platformVersion=" + m_PlatformVersion + "&lang=" + m_Lang;
	}

	/// <summary>
	/// Only the stored url changes; a feed that already exists keeps the url it was given on
	/// launch.
	/// </summary>
	private void SetFeedUrl(string url)
	{
		m_FeedUrl = url;
	}

	private void RegisterToPushChannelForMelvaRio()
	{
	}
}
