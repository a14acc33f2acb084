/*
 * Launches the game with and without the expansion file, and checks that the services and the flow
 * start only when it exists.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTest : GameTest
{
	[Fact]
	public void TheExpansionFileStartsTheServicesAndTheFlowAtTheSplash()
	{
		Scenes.Launch();
		Host.RunFrames(3);

		Assert.Equal("Splash", ViewName);
		Assert.Contains("Initialize(YOUR_FLURRY_KEY)", FlurryTracking.Calls);
		Assert.NotEmpty(JavaCalls("cacheInterstitialAtLocation"));
	}

	[Fact]
	public void WithoutTheExpansionFileNothingStarts()
	{
		File.Delete(OBBDownloader.ExpansionFilePath);
		Scenes.Launch();
		Host.RunSeconds(3);

		// Without the file, after 3 s there is still no view and no interstitial cached.
		Assert.True(FlowManager.Instance.CurrentView == null);
		Assert.Empty(JavaCalls("cacheInterstitialAtLocation"));
	}
}
