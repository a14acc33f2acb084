/*
 * Opens the no-internet popup, the message box and the confirmation dialog, and reads what each
 * one shows. Messages lists the popup's possible message objects, and Shown joins those present,
 * so a single name means one message shows. Text reads a named TextMesh.
 */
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
		// Set after the menu shows, so only the later taps meet the offline state.
		Host.SetInternetReachability(NetworkReachability.NotReachable);

		TapTo("PrivacyButton", "NoInternetPopup");
		// The privacy caller asks for the unstable-connection message, while rating from settings
		// gets the plain no-internet one.
		Assert.Equal("UnstableConnection", Shown());
		// The back button returns to the view that opened the popup.
		TapTo("BackButton", "HouseMenu");

		TapTo("SettingsButton", "Settings");
		TapTo("RateButton", "NoInternetPopup");
		Assert.Equal("NoInternet", Shown());
		TapTo("BackButton", "Settings");
	}

	static string Text(string name) => Scenes.Find(name).GetComponent<TextMesh>().text;

	[Fact]
	public void TheMessageBoxAndTheConfirmationDialogShowTheirCallersTexts()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		// The escaped \\n in MESSAGE is shown as a real line break.
		FlowManager.Instance.TriggerAction("MESSAGE_BOX", new Dictionary<string, object> { { "TITLE", "Note" }, { "MESSAGE", "One\\nTwo" }, { "LARGE", false } });
		RunUntil(() => ViewName == "MessageBox", 1);
		Assert.Equal(("Note", "One\nTwo"), (Text("Title"), Text("Message")));
		Assert.Equal(("LargeBackground", null), (Scenes.Find("LargeBackground")?.name, Scenes.Find("SmallBackground")?.name));
		TapTo("CloseButton", "HouseMenu");

		FlowManager.Instance.TriggerAction("MESSAGE_BOX", new Dictionary<string, object> { { "MESSAGE", "Hi" } });
		RunUntil(() => ViewName == "MessageBox", 1);
		// With no TITLE entry, the title text is empty.
		Assert.Equal(("", "Hi", "SmallBackground"), (Text("Title"), Text("Message"), Scenes.Find("SmallBackground")?.name));
		Assert.Null(Scenes.Find("LargeBackground"));
		TapTo("CloseButton", "HouseMenu");

		FlowManager.Instance.TriggerAction("CONFIRMATION_DIALOG", new Dictionary<string, object> { { "TITLE", "Sure?" }, { "YES_BUTTON", "Yes" }, { "NO_BUTTON", "No" } });
		RunUntil(() => ViewName == "ConfirmationDialog", 1);
		Assert.Equal(("Sure?", "Yes", "No"), (Text("Title"), Text("YesButton/Label"), Text("NoButton/Label")));
		TapTo("NoButton", "HouseMenu");
	}
}
