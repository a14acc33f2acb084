using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzlePlayTest : GameTest
{
	/// <summary>Puzzle1 of the parents' room (the free pack).</summary>
	static readonly int PUZZLE = Scenes.PuzzleIndex(2, 0);

	static PuzzleController Controller => Scenes.Find("PuzzleController").GetComponent<PuzzleController>();
	static PuzzlePiece[] Pieces => Controller.GetComponentsInChildren<PuzzlePiece>();
	static AudioSource Voice => GameObject.Find("AudioManager").GetComponents<AudioSource>()[3];

	/// <summary>Opens the puzzle and chooses the difficulty; gives where the pieces were before.</summary>
	Dictionary<PuzzlePiece, Vector3> OpenPuzzle(string difficulty)
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		TapTo("ParentsButton", "ParentsRoom");
		TapTo("Puzzle1", "PuzzleScene");
		Host.RunSeconds(1);
		var before = Pieces.ToDictionary(p => p, p => p.transform.position);
		Tap(difficulty);
		Host.RunSeconds(1);
		return before;
	}

	/// <summary>Drags the pieces onto the board one by one; gives the counts of placed pieces that a voice encouragement followed.</summary>
	static List<int> Place(IEnumerable<PuzzlePiece> pieces)
	{
		var said = new List<int>();
		int placed = 0;
		foreach (PuzzlePiece piece in pieces)
		{
			Drag(piece.name, "Target");
			Host.RunSeconds(1.1f);
			placed++;
			if (Voice.isPlaying && Voice.clip.name.StartsWith("Encouragement")) said.Add(placed);
		}
		return said;
	}

	/// <summary>What a subject notified.</summary>
	sealed class Heard : IObserver
	{
		public readonly List<object> Args = new List<object>();
		public void OnNotify(ISubject subject, object args) => Args.Add(args);
	}

	[Fact]
	public void TheChosenBoardIsPlayedToTheEnd()
	{
		var before = OpenPuzzle("EasyButton");
		PuzzlePiece[] pieces = Pieces;
		Assert.Equal(new[] { "EasyBoard" }, pieces.Select(p => p.transform.parent.name).Distinct());
		Assert.All(pieces, p => Assert.NotEqual(before[p], p.transform.position));
		Assert.False(Scenes.Find("DifficultyPopup/BG").renderer.enabled);

		// Dropped off the board, a piece slides back to the tray; one tilted the negative way says when it is back.
		PuzzlePiece tilted = pieces.First(p => p.m_TargetRotation.z < 0);
		var heard = new Heard();
		tilted.RegisterObserver(heard);
		Vector3 home = tilted.transform.position;
		Vector2 p0 = Scenes.ScreenPoint(tilted.gameObject);
		Host.Drag(p0.x, p0.y, 900, 80);
		Host.RunSeconds(2.5f);
		Assert.True(Vector3.Distance(home, tilted.transform.position) < 0.01f);
		Assert.Contains(PuzzlePiece.ePuzzleAnimationState.MoveBackDone, heard.Args);

		Assert.Equal(new[] { 3 }, Place(pieces.Take(3)));

		// Picking up the last piece hides the more-apps button; placing it ends the puzzle.
		Assert.NotNull(Scenes.Find("MoreAppsButton(Clone)"));
		Vector2 from = Scenes.ScreenPoint(pieces[3].gameObject), to = Scenes.ScreenPoint("Target");
		Host.TouchDown(from.x, from.y);
		Assert.Null(Scenes.Find("MoreAppsButton(Clone)"));
		Host.TouchMove(to.x, to.y);
		Host.TouchUp(to.x, to.y);
		RunUntil(() => Controller.State == PuzzleController.eState.ENDANIMPLAYING, 3);
		Assert.True(Scenes.Find("PuzzleController/Video").renderer.enabled);
		RunUntil(() => ViewName == "PuzzlePopup", 10);
		Assert.True(SaveManager.Instance.IsPuzzleCompletedAndUnsaved(PUZZLE));
		Assert.Null(Scenes.Find("PlayAgainButton"));

		// The next level is the medium board.
		TapTo("NextLevelButton", "PuzzleScene");
		Assert.Equal(new[] { "MediumBoard" }, Pieces.Select(p => p.transform.parent.name).Distinct());
	}

	[Fact]
	public void EachBoardIsOrientedAndEncouragedByItsSizeAndPlayAgainShowsItsPiecesAgain()
	{
		((GameObject)Resources.Load(Scenes.PuzzlePath(PUZZLE))).GetComponent<PuzzleData>().m_Orientation = PuzzleController.eOrientation.FLIP_VERTICAL;
		OpenPuzzle("MediumButton");
		Assert.All(Pieces, p => Assert.Equal(PuzzleController.eOrientation.FLIP_VERTICAL, p.Orientation));
		Assert.Equal(new[] { 4 }, Place(Pieces));
		RunUntil(() => ViewName == "PuzzlePopup", 10);
		TapTo("NextLevelButton", "PuzzleScene");
		Assert.Equal(9, Pieces.Length);
		Assert.Equal(new[] { 5 }, Place(Pieces));
		RunUntil(() => ViewName == "PuzzlePopup", 10);
		Assert.Null(Scenes.Find("NextLevelButton"));

		TapTo("PlayAgainButton", "PuzzleScene");
		Assert.Equal(9, Pieces.Length);
		Assert.All(Pieces, p => Assert.True(p.transform.position.x >= 300 && p.m_PieceRender.renderer.material.color.a == 1));
		Assert.False(Scenes.Find("PuzzleController/Video").renderer.enabled);
	}

	[Fact]
	public void APuzzleWithoutEndVoiceAndASceneWithoutMusicPlayOn()
	{
		// A puzzle with no end voice-over clips, in a scene with no background tracks.
		((GameObject)Resources.Load(Scenes.PuzzlePath(PUZZLE))).GetComponent<PuzzleData>().m_EndVO = new AudioClip[0];
		OpenPuzzle("EasyButton");
		Scenes.Find("PuzzleScene").GetComponent<PuzzleScene>()._BackgroundMusic = new AudioClip[0];
		Place(Pieces);
		RunUntil(() => ViewName == "PuzzlePopup", 10);
		// Back on the board, the toggles show while the music is stopped.
		TapTo("NextLevelButton", "PuzzleScene");
		Host.RunSeconds(1);
		Assert.DoesNotContain(Host.LogLines, l => l.Contains("Exception"));
	}

	[Fact]
	public void ABoardCanBeChosenBeforeThePuzzleIsSet()
	{
		// The scene loaded by the engine alone: no flow has handed it a puzzle.
		Application.LoadLevelAdditiveAsync("PuzzleScene");
		Host.Frame();
		Controller.SetDifficulty(PuzzleScene.PuzzleDifficulty.EASY);
		Controller.Restart(true);
		Assert.Equal(new[] { "EasyBoard" }, Pieces.Select(p => p.transform.parent.name).Distinct());
	}
}
