/*
 * Tests of the parents' gate, reached from the store banner, from the rate popup, or from a flow
 * action triggered directly. Tests that need the gate switch on the static AGE_GATE_ENABLED flag.
 * They type digits read from the gate's own number words, either shifted to be wrong or as shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AgeGateTest : GameTest, IDisposable
{
	/// <summary>
	/// xUnit makes one instance per test and disposes it afterwards, so the static flag is switched
	/// off again even when an assertion fails midway.
	/// </summary>
	public void Dispose() => RalvezaCst.AGE_GATE_ENABLED = false;

	[Fact]
	public void AWrongCodeResetsTheGateAndTheRightOneLetsTheBannerThrough()
	{
		RalvezaCst.AGE_GATE_ENABLED = true;
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		TapTo("StoreButton", "Store");
		TapTo("AdBanner", "AgeVerificationPopup");

		// Each digit becomes (d + 1) % 10, so 3, 9, 0 is typed as 4, 0, 1: every digit differs
		// from the code, and the entry must be rejected.
		Type(GateCode().Select(d => (d + 1) % 10));
		Host.RunSeconds(1);
		Assert.Equal("Wrong answer, try again.", Scenes.Find("InputText").GetComponent<TextMesh>().text);
		Assert.Empty(Host.OpenedUrls);

		// GateCode reads CodeText again, so if the wrong entry put up a new code, this types the
		// new one.
		Type(GateCode());
		RunUntil(() => ViewName == "Store", 1);
		Assert.Equal(new[] { "market://search?q=pub:TelraTia" }, Host.OpenedUrls);
	}

	[Fact]
	public void CloseIsNotADigitWhenNoCancelEventIsNamed()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		// The parameters name only the success and failed Flurry events and leave out any cancel
		// event, which is the case this test covers.
		FlowManager.Instance.TriggerAction(RalvezaCst.AGE_GATE_ACTION_KEY, new Dictionary<string, object>
		{
			{ AgeVerificationPopupView.FLURRY_EVENT_SUCCESS_KEY, "GATE_PASSED" },
			{ AgeVerificationPopupView.FLURRY_EVENT_FAILED_KEY, "GATE_FAILED" },
		});
		RunUntil(() => ViewName == "AgeVerificationPopup", 1);

		// Two digits of three, then Close: the code is neither passed nor failed.
		Type(GateCode().Take(2));
		TapTo("CloseButton", "HouseMenu");
		Host.RunSeconds(1);
		// Neither of the two named events may have been logged after the partial code and Close.
		Assert.DoesNotContain(FlurryTracking.Calls, c => c.Contains("GATE_"));
	}

	[Fact]
	public void TheRateViewClosesOnLaterAndNeverAndRatesThroughTheGateWhenItIsOn()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		TapTo("SettingsButton", "Settings");
		TapTo("RateButton", "RateThisAppPopup");
		TapTo("LaterButton", "Settings");
		TapTo("RateButton", "RateThisAppPopup");
		TapTo("NeverButton", "Settings");
		// Later and Never both return to the settings without opening the store.
		Assert.Empty(JavaCalls("OpenStore"));

		TapTo("RateButton", "RateThisAppPopup");
		// With the gate off, the popup's rate button opens the store at once and returns to the
		// settings.
		TapTo("RateButton", "Settings");
		// The OpenStore arguments, joined with a comma: the package id, then the market details
		// URL for it.
		string store = "com.telratia.ralvezahouseofpuzzles,market://details?id=com.telratia.ralvezahouseofpuzzles";
		Assert.Equal(new[] { store }, JavaCalls("OpenStore"));

		// With the gate on, the same button first leads to the gate. Only the right code adds a
		// second, identical OpenStore call.
		RalvezaCst.AGE_GATE_ENABLED = true;
		TapTo("RateButton", "RateThisAppPopup");
		TapTo("RateButton", "AgeVerificationPopup");
		Type(GateCode());
		RunUntil(() => ViewName == "Settings", 1);
		Assert.Equal(new[] { store, store }, JavaCalls("OpenStore"));
	}
}
