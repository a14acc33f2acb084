using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// MelvaRio action UI button class.
/// Hooks up a UI button to the Flow Manager
/// </summary>
public class MelvaRioActionUIButton : UIButton 
{
	// start
	protected override void Start()
	{
		// When the feature flag is off the button hides itself and base initialisation is skipped.
		if(RalvezaCst.MELVARIO_FEATURE_ENABLED) 
		{
			base.Start();
		} else {
			gameObject.SetActive(false);	
		}
	}
	
	public override void OnButtonFire()
	{		
		base.OnButtonFire();
		
		// The club only launches when the internet is reachable; otherwise the no-internet popup
		// is shown.
		if(LandanoInternetReachability.Instance.IsInternetReachable) 
		{
			MelvaRioManager.Instance.LaunchMelvaRio("HOUSE_MENU", String.Empty);
			
			LandanoTelemetryWrapper.LogEvent("HouseScene_MelvaRioButton", null);
		} else {
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("PopUpToDisplay", "NO_INTERNET");
			FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", parameters, null);
		}
	}	
}
