using UnityEngine;
using Xunit;

public class AdsTest : StoreGameTest
{
	static string[] Shown => JavaCalls("showInterstitialAtLocation");

	[Fact]
	public void InterstitialsShowAtTheLaunchBackAtTheHouseAndAfterAPuzzleUntilAPackIsBought()
	{
		StartToHouse();
		TapTo("ParentsButton", "ParentsRoom");
		TapTo("Puzzle1", "PuzzleScene");
		Host.RunSeconds(2);
		Tap("EasyButton");
		Host.RunSeconds(1);
		for (int i = 1; i <= 4; i++)
		{
			Drag("Piece" + i, "Target");
			Host.RunSeconds(1.5f);
		}
		RunUntil(() => ViewName == "PuzzlePopup", 15);
		TapTo("QuitButton", "ParentsRoom");
		RunUntil(() => Shown.Length == 2, 10);
		TapTo("HomeButton", "HouseMenu");
		Assert.Equal(new[] { "RALVEZA_AppLaunch", "RALVEZA_1STPUZZLE", "RALVEZA_BackToMainMenu" }, Shown);

		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");
		TapTo("BackButton", "HouseMenu");
		Assert.Equal(3, Shown.Length);
		Assert.NotEmpty(JavaCalls("disableInterstitials"));

		Restart();
		Assert.Empty(Shown);
		Assert.NotEmpty(JavaCalls("disableInterstitials"));
	}

	[Fact]
	public void APaidPurchaseIsTrackedAndTheScreensAreLogged()
	{
		StartToHouse();
		Assert.Equal(new[] { "Initialize(com.telratia.ralvezahouseofpuzzles, YOUR_APPSFLYER_DEV_KEY)" }, AppsFlyerDefault.Calls);
		Buy("RosiePack");
		TapTo("BackButton", "HouseMenu");
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");

		Assert.Equal(new[] { "Initialize(com.telratia.ralvezahouseofpuzzles, YOUR_APPSFLYER_DEV_KEY)", "PurchaseEvent(KitchenPack, 0, USD)" }, AppsFlyerDefault.Calls);
		// AdMob sends nothing here (its send is empty in src); an unregistered key would be logged as an error.
		Assert.DoesNotContain(Host.LogLines, l => l.Contains("Key is not registered") || l.Contains("AdMob"));
		Assert.Contains("LogEvent(HouseScene_StoreButton)", FlurryTracking.Calls);
		Assert.Contains("LogEvent(StoreScene)", FlurryTracking.Calls);
	}

	[Fact]
	public void TheMoreAppsButtonShowsOnTheHouseOpensItsLinkAndHidesWhenLeaving()
	{
		StartToHouse();
		Host.RunFrames(2);
		Tap("MoreAppsButton(Clone)");
		Assert.Equal(new[] { "market://search?q=pub:TelraTia" }, Host.OpenedUrls);

		TapTo("StoreButton", "Store");
		Host.RunSeconds(0.5f);
		Assert.Null(Scenes.Find("MoreAppsButton(Clone)"));
	}
}
