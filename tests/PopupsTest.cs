using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupsTest : GameTest
{
	static readonly string[] Messages = { "NoInternet", "UnstableConnection", "StoreRestricted", "FirstLaunch", "RestoreTakingLonger" };

	static string Shown() => string.Join(",", Messages.Where(m => Scenes.Find(m) != null));

	[Fact]
	public void OfflineThePopupShowsItsCallersMessageAndTheBackButtonClosesIt()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		Host.SetInternetReachability(NetworkReachability.NotReachable);

		TapTo("PrivacyButton", "NoInternetPopup");
		Assert.Equal("UnstableConnection", Shown());
		TapTo("BackButton", "HouseMenu");

		TapTo("SettingsButton", "Settings");
		TapTo("RateButton", "NoInternetPopup");
		Assert.Equal("NoInternet", Shown());
		TapTo("BackButton", "Settings");
	}

	[Fact]
	public void EachMessageOfTheFlowAndItsCallersShowsAlone()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		var cases = new[] { ("FIRST_LAUNCH", "FirstLaunch"), ("PURCHASE_RESTRICTED", "StoreRestricted"), ("RESTORE_TAKINGLONGER_MSG", "RestoreTakingLonger"), (null, "NoInternet") };
		foreach ((string message, string shown) in cases)
		{
			// Without a message the flow's SHOW_NO_INTERNET_POPUP (MelvaRioManager's default) gives NO_INTERNET.
			if (message == null) FlowManager.Instance.TriggerAction("SHOW_NO_INTERNET_POPUP");
			else FlowManager.Instance.TriggerAction("GENERAL_NO_INTERNET_POPUP", new Dictionary<string, object> { { "PopUpToDisplay", message } });
			RunUntil(() => ViewName == "NoInternetPopup", 1);
			Assert.Equal(shown, Shown());
			TapTo("BackButton", "HouseMenu");
		}
	}
}
