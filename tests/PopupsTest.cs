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
}
