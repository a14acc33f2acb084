/*
 * Plays a puzzle with Spanish chosen, restarts the app, and checks that both the Spanish voice
 * clip and the completed puzzle's star came back from saved state.
 */
using UnityEngine;
using Xunit;

public class ProgressTest : GameTest
{
	[Fact]
	public void ProgressAndLanguageSurviveARestart()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		TapTo("SettingsButton", "Settings");
		Tap("English");
		Tap("Spanish");
		Host.RunSeconds(1);
		TapTo("BackButton", "HouseMenu");
		TapTo("ParentsButton", "ParentsRoom");
		PlayEasy("Puzzle1");
		// Seven seconds lets the star animation and its saving finish before the restart.
		Host.RunSeconds(7);

		Restart();
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		Tap("ParentsButton");
		Assert.Contains("Unlocked1", Sounds());
		RunUntil(() => ViewName == "ParentsRoom", 5);
		Assert.NotNull(Scenes.Find("Puzzle1/Star"));
		Assert.Null(Scenes.Find("Puzzle2/Star"));
	}
}
