/*
 * Restores purchases from the settings view, after StoreGameTest's StartToHouse. It then checks
 * the spinner calls, the native popup and which rooms unlock. Restore taps through settings and
 * waits for the view each case expects.
 */
using UnityEngine;
using Xunit;

public class RestoreTest : StoreGameTest
{
	void Restore(string view)
	{
		TapTo("SettingsButton", "Settings");
		TapTo("RestoreButton", view);
	}

	[Fact]
	public void NothingRestoredShowsTheNoPurchasesPopupUnderTheSpinner()
	{
		StartToHouse();
		Restore("HouseMenu");

		// The spinner is shown once and then hidden once.
		Assert.Equal(new[] { "True,True", "False,False" }, JavaCalls("ShowSpinner"));
		Assert.Equal(new[] { "Restore purchases,No purchases to restore.,OK,,__-__," }, JavaCalls("ShowPopup"));
		// Waiting 8 s checks that no other view opens later.
		Host.RunSeconds(8);
		Assert.Equal("HouseMenu", ViewName);
	}

	[Fact]
	public void APaidPackComesBackUnlocked()
	{
		StartToHouse();
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Restore("HouseMenu");

		Assert.False(Locked("KitchenButton"));
		Assert.True(Locked("BathroomButton"));
		Assert.Equal(new[] { "Restore purchases,Your purchases have been restored.,OK,,__-__," }, JavaCalls("ShowPopup"));
	}

	[Fact]
	public void OfflineTheNoInternetPopupOpens()
	{
		StartToHouse();
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		Restore("NoInternetPopup");

		Assert.NotNull(Scenes.Find("NoInternet"));
		// Offline the restore never starts, so no spinner is shown.
		Assert.Empty(JavaCalls("ShowSpinner"));
	}
}
