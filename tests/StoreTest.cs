/*
 * StoreGameTest gives the store tests a shared start: StartToHouse registers the test with
 * DownloadableStore before reaching the menu, so each purchase and download result lands in
 * m_Heard. Buy walks the store, the buy button and the gate with the right code, then waits for
 * the store plus two frames so the results arrive. StoreTest covers the slider gate, wrong codes,
 * paid and unpaid billing, copied saved values, the all-packs bundle and offline buying.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the store, restore, download and ads tests share: buying through the parents' gate and what the store tells its observers.</summary>
public abstract class StoreGameTest : GameTest, IObserver
{
	protected const string KITCHEN_ID = "com.example.ralvezahouseofpuzzles.kitchen";
	/// <summary>The store's purchase and download results, as "KitchenPack Purchase_Failed".</summary>
	protected readonly List<string> m_Heard = new List<string>();

	public void OnNotify(ISubject subject, object args)
	{
		// Only transactions are recorded; any other notification is ignored.
		if (args is DownloadableStore.sTransaction t) m_Heard.Add(t.productName + " " + t.result);
	}

	protected void StartToHouse()
	{
		StartToTitle();
		// Registered before the menu opens, so results from the whole run are heard.
		DownloadableStore.Instance.RegisterObserver(this);
		TapTo("PlayButton", "HouseMenu");
	}

	/// <summary>From the house menu: the store, the pack's buy button, the right code, back in the store.</summary>
	protected void Buy(string pack)
	{
		TapTo("StoreButton", "Store");
		TapTo(pack + "/BuyButton", "PurchaseVerificationPopup");
		Type(GateCode());
		RunUntil(() => ViewName == "Store", 3);
		Host.RunFrames(2);
	}

	/// <summary>
	/// A room counts as locked when its house button's MenuState is locked.
	/// </summary>
	protected static bool Locked(string houseButton) => Scenes.Find(houseButton).GetComponent<HouseButton>().MenuState == ActionStateUIButton.MenuItemState.locked;
}

public class StoreTest : StoreGameTest
{
	[Fact]
	public void TheSliderGateBuysOnlyOnAFullSlide()
	{
		Scenes.UseSliderGate();
		StartToHouse();
		TapTo("StoreButton", "Store");
		TapTo("KitchenPack/BuyButton", "PurchaseVerificationPopup");
		Vector2 knob = Scenes.ScreenPoint("Knob");
		// A 200-pixel drag is short of a full slide, so an uncomplete event is logged and nothing
		// is bought.
		Host.Drag(knob.x, knob.y, knob.x + 200, knob.y);
		Host.RunSeconds(1);

		Assert.Contains("LogEvent(StoreScreen_KitchenPack_SliderPopup_SlideUncomplete)", FlurryTracking.Calls);
		Assert.Equal("PurchaseVerificationPopup", ViewName);
		Assert.Empty(m_Heard);

		knob = Scenes.ScreenPoint("Knob");
		Host.Drag(knob.x, knob.y, knob.x + 400, knob.y);
		RunUntil(() => ViewName == "Store", 3);
		Host.RunFrames(2);

		Assert.Contains("LogEvent(StoreScreen_KitchenPack_SliderPopup_Success)", FlurryTracking.Calls);
		// The product was never marked paid, so the billing fails the purchase.
		Assert.Equal(new[] { "KitchenPack Purchase_Failed" }, m_Heard);
	}

	[Fact]
	public void TheGateAsksAgainOnAWrongCodeAndTheUnpaidBillingKeepsThePackLocked()
	{
		StartToHouse();
		TapTo("StoreButton", "Store");
		TapTo("KitchenPack/BuyButton", "PurchaseVerificationPopup");
		// Each digit is shifted by one modulo 10, so every digit is wrong, for example 9 becomes
		// 0.
		Type(GateCode().Select(d => (d + 1) % 10));
		Host.RunSeconds(1);

		Assert.Equal("PurchaseVerificationPopup", ViewName);
		Assert.Equal("Wrong answer, try again.", Scenes.Find("InputText").GetComponent<TextMesh>().text);
		Assert.Empty(m_Heard);

		Type(GateCode());
		RunUntil(() => ViewName == "Store", 3);
		Host.RunFrames(2);

		Assert.Equal(new[] { "KitchenPack Purchase_Failed" }, m_Heard);
		Assert.False(DownloadableStore.Instance.IsProductUnlocked("KitchenPack"));
		TapTo("BackButton", "HouseMenu");
		Assert.True(Locked("KitchenButton"));
	}

	[Fact]
	public void APaidPackIsUnlockedSavedSignedAndDownloaded()
	{
		// A one-byte file at Server/KitchenPack.unity3d lets the kitchen's download complete.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Server/KitchenPack.unity3d"), new byte[] { 1 });
		StartToHouse();
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");

		Assert.Contains("KitchenPack Purchase_Completed", m_Heard);
		Assert.Contains("KitchenPack Download_Completed", m_Heard);
		Assert.True(File.Exists(DownloadableStore.Instance.GetProduct("KitchenPack").LocalDownloadPath));
		// Tapping buy on an unlocked pack opens no gate and stays in the store.
		Tap("KitchenPack/BuyButton");
		Host.RunSeconds(1);
		Assert.Equal("Store", ViewName);

		// A copy of the kitchen's saved value under the bathroom's keys is not a purchase.
		string saved = PlayerPrefs.GetString("REAL_STORE_KitchenPack_UNLOCKED");
		Assert.StartsWith("1|", saved);
		PlayerPrefs.SetString("REAL_STORE_BathroomPack_UNLOCKED", saved);
		PlayerPrefs.SetString("IN_APP_STORE_BathroomPack_PURCHASED", PlayerPrefs.GetString("IN_APP_STORE_KitchenPack_PURCHASED"));
		// After the restart the kitchen stays open, while the bathroom, carrying the kitchen's
		// copied values, stays locked.
		Restart();
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");

		Assert.False(Locked("KitchenButton"));
		Assert.True(Locked("BathroomButton"));
	}

	[Fact]
	public void TheAllPacksBundleUnlocksEveryRoom()
	{
		StartToHouse();
		InAppStore_Android.MarkPaid("com.example.ralvezahouseofpuzzles.allrooms");
		Buy("AllPacks");
		TapTo("BackButton", "HouseMenu");

		// The bundle unlocks all four rooms that were locked at the start.
		Assert.All(new[] { "RosieButton", "BathroomButton", "KitchenButton", "LivingRoomButton" }, b => Assert.False(Locked(b)));
	}

	[Fact]
	public void OfflineThereIsNoGateAndAPurchaseFailsAtOnceEvenWhenPaid()
	{
		StartToHouse();
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		TapTo("StoreButton", "Store");
		// Going offline after the store opens means the buy tap shows no gate.
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		Tap("KitchenPack/BuyButton");
		Host.RunSeconds(1);
		Assert.Equal("Store", ViewName);

		Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		TapTo("KitchenPack/BuyButton", "PurchaseVerificationPopup");
		// Going offline between the gate and the code makes the purchase fail even though the
		// product is paid.
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		Type(GateCode());
		RunUntil(() => ViewName == "Store", 3);

		// Exactly one result is heard for the kitchen, the failure.
		Assert.Equal(new[] { "KitchenPack Purchase_Failed" }, m_Heard.Where(h => h.StartsWith("KitchenPack")));
		Assert.False(DownloadableStore.Instance.IsProductUnlocked("KitchenPack"));
	}
}
