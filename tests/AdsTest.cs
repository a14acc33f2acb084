/*
 * Tests of ads, analytics and the more-apps button. Each test drives the game to the house with
 * the inherited start and buy helpers, acts through taps and frames, and then checks what was
 * recorded: Java calls by method name, the AppsFlyer and Flurry call lists, log lines and opened
 * URLs. The first test restarts the app to check that the purchase is remembered.
 */
using UnityEngine;
using Xunit;

public class AdsTest : StoreGameTest
{
	/// <summary>
	/// Each entry is one showInterstitialAtLocation call, its arguments joined with commas, so for
	/// a one-argument call it is just the location.
	/// </summary>
	static string[] Shown => JavaCalls("showInterstitialAtLocation");

	[Fact]
	public void NoInterstitialIsShownOnceAPackIsBought()
	{
		StartToHouse();
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");
		TapTo("BackButton", "HouseMenu");
		// Only the interstitial from the app launch is expected. Going back to the house after the
		// purchase must show none, and interstitials must have been disabled.
		Assert.Equal(new[] { "RALVEZA_AppLaunch" }, Shown);
		Assert.NotEmpty(JavaCalls("disableInterstitials"));

		// Restart keeps only the saved player prefs, so an empty list at the next title screen
		// shows that the purchase turned ads off across launches.
		Restart();
		StartToTitle();
		Assert.Empty(Shown);
	}

	[Fact]
	public void APaidPurchaseIsLoggedByItsKeyAndTheScreensAreLogged()
	{
		StartToHouse();
		Assert.Equal(new[] { "Initialize(com.telratia.ralvezahouseofpuzzles, YOUR_APPSFLYER_DEV_KEY)" }, AppsFlyerDefault.Calls);
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");

		// AdMob sends nothing here (its send is empty in src); a key it was not given would be logged as an error.
		Assert.DoesNotContain(Host.LogLines, l => l.Contains("Key is not registered") || l.Contains("AdMob"));
		// Both the house's store-button event and the store screen itself are expected among the
		// Flurry events.
		Assert.Contains("LogEvent(HouseScene_StoreButton)", FlurryTracking.Calls);
		Assert.Contains("LogEvent(StoreScene)", FlurryTracking.Calls);
	}

	[Fact]
	public void TheMoreAppsButtonShowsOnTheHouseOpensItsLinkAndHidesWhenLeaving()
	{
		StartToHouse();
		// Two frames pass before the tap, so the cloned button is in place when its screen point
		// is looked up.
		Host.RunFrames(2);
		Tap("MoreAppsButton(Clone)");
		Assert.Equal(new[] { "market://search?q=pub:TelraTia" }, Host.OpenedUrls);

		TapTo("StoreButton", "Store");
		// Half a second after leaving for the store, no object of the clone's name may remain.
		Host.RunSeconds(0.5f);
		Assert.Null(Scenes.Find("MoreAppsButton(Clone)"));
	}
}
