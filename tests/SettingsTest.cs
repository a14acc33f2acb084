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

		Tap("English");
		Tap("French");
		Host.RunSeconds(1);

		Assert.Equal("Restaurer les achats", Shown("RestoreButton/Label"));
		TapTo("BackButton", "HouseMenu");
		Tap("KitchenButton");
		Assert.Contains("Locked2", ProgressTest.Sounds());
	}

	[Fact]
	public void BeforeAnyChoiceTheDeviceLanguageIsSpokenWhenTheGameHasIt()
	{
		Host.SetSystemLanguage(SystemLanguage.French);
		OpenSettings();
		Assert.Equal("Restaurer les achats", Shown("RestoreButton/Label"));

		ProgressTest.Restart();
		Host.SetSystemLanguage(SystemLanguage.German);
		OpenSettings();
		Assert.Equal("Restore purchases", Shown("RestoreButton/Label"));
	}

	[Fact]
	public void TheVersionIsTheDevicesAndRateNowOpensTheStore()
	{
		Host.SetJavaAnswer("GetApplicationVersion", "2.4.1");
		OpenSettings();
		Assert.Equal("2.4.1", Shown("VersionLabel"));

		TapTo("RateButton", "RateThisAppPopup");
		TapTo("RateButton", "Settings");
		string id = RalvezaCst.APPIRATER_APP_ID;
		Assert.Equal(new[] { id + ",market://details?id=" + id }, JavaCalls("OpenStore"));
	}

	[Fact]
	public void RestoreStartsARestoreAndLeavesForTheHouse()
	{
		OpenSettings();
		TapTo("RestoreButton", "HouseMenu");
		Assert.Contains("True,True", JavaCalls("ShowSpinner"));
	}

	[Fact]
	public void OfflineRateAndRestoreOpenTheNoInternetPopup()
	{
		OpenSettings();
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		TapTo("RateButton", "NoInternetPopup");
		Assert.NotNull(Scenes.Find("NoInternet"));
		TapTo("BackButton", "Settings");
		TapTo("RestoreButton", "NoInternetPopup");
		Assert.Empty(JavaCalls("ShowSpinner"));
	}
}
