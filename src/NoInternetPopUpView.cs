/*
 * A popup view with five message panels. Awake hides them all. On load, if "PopUpToDisplay" is
 * present, it hides every panel and shows exactly one: the panel matching the value, or the
 * unstable-connection panel for any other value.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoInternetPopUpView : View
{
	public Transform NoInternet;
	public Transform UnstableConnection;
	public Transform StoreRestricted;
	public Transform FirstLaunch;
	public Transform RestoreTakingLonger;
	
	protected void Awake()
	{
		// The base Start runs here in Awake, so base setup happens before the panels are first
		// hidden.
		base.Start();
		
		HideEverything();
	}
		
	public override void OnViewLoaded( Dictionary<string, object> parameters )
	{
		base.OnViewLoaded( parameters );
		
		// Without the key, the panels keep whatever visibility they already had.
		if (parameters.ContainsKey("PopUpToDisplay"))
		{
			HideEverything();
			
			// The value must be a string, because the cast throws for any other type.
			if((string) parameters["PopUpToDisplay"] == "FIRST_LAUNCH")
			{
				FirstLaunch.gameObject.SetActiveRecursivelyPre4(true);
			}
			else if((string) parameters["PopUpToDisplay"] == "NO_INTERNET")
			{
				NoInternet.gameObject.SetActiveRecursivelyPre4(true);
			}
			else if((string) parameters["PopUpToDisplay"] == "PURCHASE_RESTRICTED")
			{
				StoreRestricted.gameObject.SetActiveRecursivelyPre4(true);
			}
			else if((string) parameters["PopUpToDisplay"] == "RESTORE_TAKINGLONGER_MSG")
			{
				RestoreTakingLonger.gameObject.SetActiveRecursivelyPre4(true);
			}
			else
			{
				// Any value not matched above, including an unknown key value, falls back to this
				// panel.
				UnstableConnection.gameObject.SetActiveRecursivelyPre4(true);
			}
		}
	}
	
	private void HideEverything()
	{
		UnstableConnection.gameObject.SetActiveRecursivelyPre4(false);
		NoInternet.gameObject.SetActiveRecursivelyPre4(false);
		StoreRestricted.gameObject.SetActiveRecursivelyPre4(false);
		FirstLaunch.gameObject.SetActiveRecursivelyPre4(false);
		RestoreTakingLonger.gameObject.SetActiveRecursivelyPre4(false);
	}
}
