/*
 * Handles the house menu: membership logging, rate prompts and interstitials on load, the privacy
 * button, and the Android back key.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class HouseMenuView : View
{
	public UIButton		m_PrivacyButton;

	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		bool bCheckAppRater = true;

		// Logs the membership events once. The saved flag is set, so later loads skip them.
		if(MelvaRioManager.Instance.IsMelvaRioMember && !SaveManager.Instance.IsMelvaRio)
		{
			SaveManager.Instance.IsMelvaRio = true;
			
			// Log a MelvaRio Unlocked Flurry Event
			LandanoTelemetryWrapper.LogEvent("MelvaRioBonusUnlocked");	
			
			// Log MelvaRio DAU Event in Admob
			AdMob.AdMobLogEventForKey ("JOIN_MELVARIO");
		}

		// Right after a room is completed, the rater prompt is shown if rating is enabled and the
		// app is unrated. In that case the interstitial below is suppressed. The completion flag
		// is cleared either way.
		if (SaveManager.Instance.JustCompletedARoom)
		{
			if(RalvezaCst.RATE_THIS_APP_ENABLED && !RateThisAppManager.Instance.IsAppRated)
			{
				RateThisAppManager.Instance.PromptAppRater(true);
				bCheckAppRater = false;
			}

			SaveManager.Instance.JustCompletedARoom = false;
		}
	
		if(parameters != null && parameters.ValueEquals("ACTION","GO_TO_MELVARIO"))
		{
			MelvaRioManager.Instance.LaunchMelvaRio("HOUSE_MENU", string.Empty);
			bCheckAppRater = false;
		}

		// An interstitial is shown only when no rater or launch happened and the view was reached
		// from somewhere other than the title screen or the age popup. A missing FROM key also
		// skips it.
		if(bCheckAppRater && parameters != null && parameters.ContainsKey("FROM") && (string)parameters["FROM"] != "TITLE_SCREEN" && (string)parameters["FROM"] != "SHOW_AGE_VERIFICATION_POPUP")
		{
			ChartboostInterstitialManager.Instance.ShowManagedInterstitialAtLocation("RALVEZA_BackToMainMenu");
		}
	}

	protected override void OnViewOpened ()
	{
		base.OnViewOpened ();

		MoreAppsManager.Instance.ShowMoreAppsButton("MainMenu");
	}

	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		base.OnNotify (aSubject, aArgs);

		if(aSubject is UIButton && (int)aArgs == (int)UIButton.eSubjectNotifications.ON_RELEASE && (aSubject as UIButton) == m_PrivacyButton)
		{
			// Offline, the web view is not opened and the no-connection popup is shown instead.
			if (LandanoInternetReachability.Instance.IsInternetReachable)
			{
				//Open Privacy Policy Webview 
				NativeWebViewManager.NativeWebViewShowView("http://www.privacy-site.example/?p=privacy&hide_topbar=yes");
			}
			else
			{
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("PopUpToDisplay", "NO_GOOD_CONNECTION");
				FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", param);
			}
		}
	}

	public override bool OnTriggerAction (string action, Dictionary<string, object> parameters)
	{
		// The Android back key sends the app to the background instead of leaving it. Every action
		// is reported as handled.
		if(action == "ANDROID_BACK_BUTTON")
		{
			// Call the Android function 'moveTaskToBack' in order to put the app back in its initial state so the user can safely re-enter it
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call<bool>("moveTaskToBack", true);
		}
		
		return true;
	}
}
