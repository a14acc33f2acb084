/*
 * On gaining focus with the age gate enabled, a return from a successful age-verification popup
 * that carries a RalvezaAdBannerDataItem launches that banner's in-app store.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

public class StoreView : View
{
	public override void GainFocus(Dictionary<string, object> parameters)
	{
		base.GainFocus(parameters);
		
		if ( RalvezaCst.AGE_GATE_ENABLED )
		{
			if (parameters.ValueEquals("FROM", "SHOW_AGE_VERIFICATION_POPUP") &&
				parameters.ValueEquals("ACTION", "SUCCESS") &&
				parameters.ContainsKey("PARAMETER"))
			{
				// A parameter of any other type gives null through the as-cast and is ignored.
				RalvezaAdBannerDataItem adbanner = parameters["PARAMETER"] as RalvezaAdBannerDataItem;
				if (adbanner != null)
				{
					adbanner.LaunchInAppStore();
				}
			}
		}
	}
}
