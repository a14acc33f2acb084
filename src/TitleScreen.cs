/*
 * On load, disables Chartboost interstitials if any product in RalvezaCst.PACKLIST is unlocked.
 * Then, only when arriving from "SPLASH", it asks for the app-launch interstitial at its named
 * location.
 */
using System.Collections.Generic;

public class TitleScreen : View
{
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		
		DisableChartBoostIfAnythingPurchased();
		
		if( parameters.ContainsKey("FROM") && (string)parameters["FROM"] == "SPLASH" )
		{
			ChartboostInterstitialManager.Instance.ShowManagedInterstitialAtLocation( "RALVEZA_AppLaunch" );
		}
	}
	
	private void DisableChartBoostIfAnythingPurchased()
	{
		foreach( string id in RalvezaCst.PACKLIST )
		{
			if( InAppStore.Instance.IsProductUnlocked( id ) )
			{
				ChartboostPlugin.Instance.DisableInterstitials();
				// One unlocked product is enough, so the search stops there.
				break;
			}
		}
	}
}
