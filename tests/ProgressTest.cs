using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTest : GameTest
{
	/// <summary>Quits the game and starts the app again on the same device: only what was saved is kept.</summary>
	internal static void Restart()
	{
		Host.Reset(keepPlayerPrefs: true);
		StaticState.Reset();
		Scenes.RegisterAll();
	}

	/// <summary>The clips the player hears now.</summary>
	internal static string[] Sounds() =>
		GameObject.Find("AudioManager").GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToArray();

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
		TapTo("Puzzle1", "PuzzleScene");
		Host.RunSeconds(2);
		Tap("EasyButton");
		Host.RunSeconds(1);
		for (int i = 1; i <= 4; i++)
		{
			Drag("Piece" + i, "Target");
			Host.RunSeconds(1.5f);
		}
		RunUntil(() => Scenes.Find("QuitButton") != null, 10);
		TapTo("QuitButton", "ParentsRoom");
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
