// Stand-in for the AppsFlyer attribution SDK back end (AppsFlyerDefault): sends nothing, records each call in Calls as "Method(arg, ...)".
using System.Collections.Generic;

public static class AppsFlyerDefault
{
	public static readonly List<string> Calls = new List<string>();

	public static void Initialize(string appId, string devKey)
	{
		Calls.Add("Initialize(" + appId + ", " + devKey + ")");
	}

	public static void RegistrationEvent()
	{
		Calls.Add("RegistrationEvent()");
	}

	public static void PurchaseEvent(string purchaseName, string value, string currency)
	{
		Calls.Add("PurchaseEvent(" + purchaseName + ", " + value + ", " + currency + ")");
	}
}
