/*
 * Opens settings from the house menu and checks the language drop-down, the system-language
 * default and the version label. Shown reads a named TextMesh's text.
 */
using UnityEngine;
using Xunit;

public class SettingsTest : GameTest
{
	void OpenSettings()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		TapTo("SettingsButton", "Settings");
	}

	static string Shown(string name) => Scenes.Find(name).GetComponent<TextMesh>().text;

	[Fact]
	public void TheLanguageDropDownChangesTheTextsAndTheVoice()
	{
		OpenSettings();
		Assert.Equal("Restore purchases", Shown("RestoreButton/Label"));

		// Tapping the current language opens the drop-down, and French is then chosen from it.
		Tap("English");
		Tap("French");
		Host.RunSeconds(1);

		Assert.Equal("Restaurer les achats", Shown("RestoreButton/Label"));
		TapTo("BackButton", "HouseMenu");
		Tap("KitchenButton");
		// The locked kitchen's clip now ends in 2, the French voice.
		Assert.Contains("Locked2", Sounds());
	}

	[Fact]
	public void BeforeAnyChoiceTheDeviceLanguageIsSpokenWhenTheGameHasIt()
	{
		Host.SetSystemLanguage(SystemLanguage.French);
		OpenSettings();
		Assert.Equal("Restaurer les achats", Shown("RestoreButton/Label"));

		Restart();
		Host.SetSystemLanguage(SystemLanguage.German);
		OpenSettings();
		// German has no texts in the game, so English stays.
		Assert.Equal("Restore purchases", Shown("RestoreButton/Label"));
	}

	[Fact]
	public void TheVersionIsTheDevicesAndRateNowOpensTheRateView()
	{
		// The version label shows whatever Java returns.
		Host.SetJavaAnswer("GetApplicationVersion", "2.4.1");
		OpenSettings();
		Assert.Equal("2.4.1", Shown("VersionLabel"));

		TapTo("RateButton", "RateThisAppPopup");
	}
}
