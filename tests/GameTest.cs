using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game as the engine would: a fresh data folder, the scenes the host registers,
/// the launch scene, then frames, taps and drags fed to the engine stand-in.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		string data = Path.Combine(Path.GetTempPath(), "house-of-puzzles-tests-" + Environment.ProcessId);
		if (Directory.Exists(data)) Directory.Delete(data, true);
		Directory.CreateDirectory(data);
		Host.PersistentDataPath = data;
		Host.Reset();
		StaticState.Reset();
		Scenes.PutFiles();
		Scenes.RegisterAll();
	}

	/// <summary>Loads the launch scene and runs until the splash has led to the title screen.</summary>
	protected void StartToTitle()
	{
		Scenes.Launch();
		RunUntil(() => ViewName == "TitleScreen", 10);
	}

	/// <summary>Quits and starts the app again on the same device: only what was saved is kept.</summary>
	protected static void Restart()
	{
		Host.Reset(keepPlayerPrefs: true);
		StaticState.Reset();
		Scenes.RegisterAll();
	}

	/// <summary>The clips the player hears now.</summary>
	protected static string[] Sounds()
	{
		return GameObject.Find("AudioManager").GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToArray();
	}

	/// <summary>From a room: plays the puzzle on the easy board as a player does (each piece onto the board), then quits to the room.</summary>
	protected void PlayEasy(string puzzle)
	{
		string room = ViewName;
		TapTo(puzzle, "PuzzleScene");
		Host.RunSeconds(1);
		Tap("EasyButton");
		Host.RunSeconds(1);
		for (int i = 1; i <= 4; i++)
		{
			Drag("Piece" + i, "Target");
			Host.RunSeconds(1.5f);
		}
		RunUntil(() => ViewName == "PuzzlePopup", 15);
		TapTo("QuitButton", room);
	}

	/// <summary>The digits a parents' gate asks for, read from its number words as a person would.</summary>
	protected static int[] GateCode()
	{
		return Scenes.Find("CodeText").GetComponent<TextMesh>().text.Split(", ")
			.Select(w => Enumerable.Range(0, 10).First(d => LocalizationManager.Instance.GetLocalizedString("NUMBER_" + d) == w)).ToArray();
	}

	/// <summary>Taps the gate's keys.</summary>
	protected static void Type(IEnumerable<int> digits)
	{
		foreach (int d in digits) Tap("Key" + d);
	}

	/// <summary>The name of the flow's top view (its scene's root), or null.</summary>
	protected static string ViewName
	{
		get { return FlowManager.Instance.CurrentView == null ? null : FlowManager.Instance.CurrentView.transform.root.name; }
	}

	protected static void RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; !done(); t += Host.FrameStep)
		{
			Assert.True(t < seconds, "timed out; the view is " + ViewName);
			Host.Frame();
		}
	}

	protected static void Tap(string name)
	{
		Vector2 p = Scenes.ScreenPoint(name);
		Host.Tap(p.x, p.y);
	}

	protected static void Drag(string from, string to)
	{
		Vector2 a = Scenes.ScreenPoint(from), b = Scenes.ScreenPoint(to);
		Host.Drag(a.x, a.y, b.x, b.y);
	}

	/// <summary>Taps a button and runs until the flow shows the given view.</summary>
	protected void TapTo(string name, string view)
	{
		Tap(name);
		RunUntil(() => ViewName == view, 10);
	}

	protected static string[] JavaCalls(string method)
	{
		return Host.FindJavaCalls(method).Select(c => string.Join(",", c.Args)).ToArray();
	}
}
