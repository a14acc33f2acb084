using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTest : GameTest
{
	[Fact]
	public void TheSplashVideoThenTheLastStepLeadToTheTitleScreen()
	{
		Scenes.Launch();
		Host.RunFrames(3);
		Assert.Equal("Splash", ViewName);
		Camera video = VideoManager.Instance.GetComponent<Camera>();
		Assert.True(video.enabled);

		// The video lasts 4 s, the last step 2 s more.
		Host.RunSeconds(5.5f);
		Assert.Equal("Splash", ViewName);
		RunUntil(() => ViewName == "TitleScreen", 1.5f);
		Assert.False(video.enabled);
	}

	[Fact]
	public void TheLaunchSequencesStopQuietlyAfterTheLastOne()
	{
		// The splash scene alone: no flow takes its title action, so it stays after its last step.
		Application.LoadLevelAdditiveAsync("Splash");
		Host.RunSeconds(8);
		Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void OnlyTheFreePackIsOpenAtTheStart()
	{
		string[] rooms = { "RosieButton", "ParentsButton", "BathroomButton", "KitchenButton", "LivingRoomButton" };
		string[] Locked() => rooms.Where(b => Scenes.Find(b).GetComponent<HouseButton>().MenuState == ActionStateUIButton.MenuItemState.locked).ToArray();
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		Assert.Equal(new[] { "RosieButton", "BathroomButton", "KitchenButton", "LivingRoomButton" }, Locked());
	}
}
