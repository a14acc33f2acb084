/*
 * The settings screen observer. Awake starts localization with the saved language and initialises
 * the camera manager. A UIButton fire runs restore-purchases or rate-this-app only when the
 * internet is reachable; otherwise it opens the general no-internet popup. A notification from the
 * language drop-down maps the chosen item's name to a language and saves it. It then triggers
 * "INFO_MENU", passes the language on to the services, and notifies this menu's own observers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsMenu : SubjectObserver
{
	public enum ButtonsIds
	{
		RESTORE_PURCHASE,
		RATE_THIS_APP,
		FAQ,
		CREDITS,
	}
	
	public static string APP_LANGUAGE = "applang";
	
	public GameObject LanguagesDropDownMenuObj;
	
	public TextMesh		m_VersionLabel			= null;
	public GameObject	m_RateThisAppButton		= null;
	
	void Awake()
	{
		LocalizationManager.Instance.InitWithSavedLanguage();
		CameraManager.Init();
	}
	
	protected override void Start()
	{
		base.Start();
		
		if (m_VersionLabel != null)
		{
			m_VersionLabel.text = Utils.GetNativeApplicationVersion().ToString();
		}
	}
	
	public override void OnNotify( ISubject aSubject, object aArgs )
	{	
		if( ( aSubject is UIButton ) )
		{
			// The args are unboxed as an int, so the payload must be a boxed button state value.
			ButtonComponent.ButtonState buttonState = (ButtonComponent.ButtonState) (int) aArgs;
			if(buttonState == ButtonComponent.ButtonState.ButtonFire)
			{
				UIButton lButton = aSubject as UIButton;
				
				// Only the RESTORE_PURCHASE and RATE_THIS_APP IDs have cases here; FAQ, CREDITS
				// and any other ID do nothing.
				switch(lButton.m_UIButtonID)
				{
					case (int)ButtonsIds.RESTORE_PURCHASE:
						if(LandanoInternetReachability.Instance.IsInternetReachable)
						{
							RestorePurchase();
						}
						else
						{
							// The popup view reads the "PopUpToDisplay" key to choose its message
							// panel.
							Dictionary<string,object> lArgs = new Dictionary<string, object>();
							lArgs.Add("PopUpToDisplay","NO_INTERNET");
							FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", lArgs);
						}
						break;
						
					case (int)ButtonsIds.RATE_THIS_APP:
						if(LandanoInternetReachability.Instance.IsInternetReachable)
						{
							RateThisAppManager.Instance.PromptAppRaterNow();
							LandanoTelemetryWrapper.LogEvent("SettingScene_RateThisAppButton");
						}
						else
						{
							Dictionary<string,object> lArgs = new Dictionary<string, object>();
							lArgs.Add("PopUpToDisplay","NO_INTERNET");
							FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", lArgs);
						}
						break;
				}
			}
		}
		else if( ( aSubject is DropDownLanguageMenu ) )
		{
			// The drop-down passes its selected Subject as args, so that item must be a UIButton
			// or this cast throws.
			string currentObjectName = ( (UIButton) aArgs ).name;
			SystemLanguage lCurrentLanguage;
			
			// Any name not listed falls back to English, the same as "English".
			switch( currentObjectName )
			{
				case "French":
					lCurrentLanguage = SystemLanguage.French;
					break;
				case "Spanish":
					lCurrentLanguage = SystemLanguage.Spanish;
					break;
				case "Portuguese":
					lCurrentLanguage = SystemLanguage.Portuguese;
					break;
				case "English":
					lCurrentLanguage = SystemLanguage.English;
					break;
				default :
					lCurrentLanguage = SystemLanguage.English;
					break;
			}			
			
			SaveManager.Instance.SetCurrentLanguage(lCurrentLanguage);
			
				
			// The services below are updated after this flow action, reading LocalizationManager's
			// language at that point.
			FlowManager.Instance.TriggerAction("INFO_MENU");
			
			if(RalvezaCst.MELVARIO_FEATURE_ENABLED)
			{
				MelvaRioManager.Instance.SetLanguage(LocalizationManager.Instance.Language);
			}
			
			DataServerClient.Instance.SetLanguage(LocalizationManager.Instance.Language);
			
			// Observers receive the drop-down itself as the subject, not the chosen language.
			NotifyObservers(aSubject);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		LanguagesDropDownMenuObj = null;
	}
	
	private void RestorePurchase()
	{
		// A GameObject named "AppLauncher" with an AppLauncherMenu must exist. Find returns null
		// otherwise, and the next call throws.
		GameObject launcher = GameObject.Find("AppLauncher");
		launcher.GetComponent<AppLauncherMenu>().RestorePurchases();
		FlowManager.Instance.TriggerAction("QUIT");
	}
}
