/*
 * Plays puzzles in the parents' room and checks the star, the ads, the completion prompt, tapped
 * names, the next-room button and the idle prompts. StartInParentsRoom taps from the title into
 * the room, and Ads reads the interstitial locations asked for so far.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTest : GameTest
{
	void StartInParentsRoom()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
		TapTo("ParentsButton", "ParentsRoom");
	}

	static string[] Ads => JavaCalls("showInterstitialAtLocation");

	[Fact]
	public void ACompletedPuzzlesStarFliesInWithOneSoundAndIsSaved()
	{
		StartInParentsRoom();
		PlayEasy("Puzzle1");

		Assert.NotNull(Scenes.Find("Puzzle1/Star"));
		// Exactly one star sound plays.
		Assert.Single(Host.PlayedClips, "Rooms_PuzzleStar");
		Assert.DoesNotContain("RALVEZA_1STPUZZLE", Ads);
		Host.RunSeconds(7);
		// The first-puzzle ad is asked for only after the star, within 7 s.
		Assert.Contains("RALVEZA_1STPUZZLE", Ads);
		Assert.Null(Scenes.Find("CompletionPrompt"));

		Assert.Equal(1, SaveManager.Instance.GetStarsAcquired(2));
	}

	[Fact]
	public void TheSecondCompletionShowsItsAdAndTheLastTheRoomsPromptWhoseCertificateIsMailedPastTheAgeGate()
	{
		// An earlier run finished Puzzle1.
		SaveManager.Instance.SetPuzzleCompleted(Scenes.PuzzleIndex(2, 0), true);
		// Saving the earlier completion makes Puzzle2 count as the second one.
		SaveManager.Instance.SavePuzzlesCompleted();
		StartInParentsRoom();
		PlayEasy("Puzzle2");
		Host.RunSeconds(7);
		Assert.Equal(new[] { "RALVEZA_2NDPUZZLE" }, Ads.Where(a => a.EndsWith("PUZZLE")));
		Assert.Null(Scenes.Find("CompletionPrompt"));

		PlayEasy("Puzzle3");
		Host.RunSeconds(7);
		// The third puzzle completes the room, so the prompt shows and the home button is gone.
		Assert.NotNull(Scenes.Find("CompletionPrompt"));
		Assert.Null(Scenes.Find("HomeButton"));
		// E-mail sharing is off (RalvezaCst): the prompt's mail button hides, so the test opens its age gate as the button would.
		Assert.Null(Scenes.Find("MailButton"));
		FlowManager.Instance.TriggerAction("GO_TO_AGE_VERIFICATION_POPUP");
		RunUntil(() => ViewName == "AgeVerificationPopup", 3);
		Host.RunFrames(2);
		// GateCode gives the right digits for the age gate.
		Type(GateCode());
		RunUntil(() => ViewName == "ParentsRoom", 3);
		Assert.Contains("Mommy and Daddy's Room is complete!", Assert.Single(JavaCalls("SendEmail")));

		// The device's mail composer reports the mail sent: back to the house.
		SharingManager.Instance.MailComposerFinished("SENT");
		RunUntil(() => ViewName == "HouseMenu", 3);
	}

	[Fact]
	public void ATappedThingShowsItsNameAndTheNextRoomOpensWhenBoughtElseTheStore()
	{
		// An earlier run bought the bathroom, the room after the parents' one.
		SaveManager.Instance.AddEncryptedKey("REAL_STORE_BathroomPack_UNLOCKED");
		// Registers the key as encrypted, then saves 1 under it, as for a bought bathroom.
		SaveManager.Instance.Save("REAL_STORE_BathroomPack_UNLOCKED", 1);
		StartInParentsRoom();
		Transform name = Scenes.Find("Lamp/Name").transform;
		// The name label waits at x 1000, comes to about 0 on a tap, and goes back after 5 s.
		Assert.Equal(1000, name.position.x);
		Tap("Lamp");
		Assert.InRange(name.position.x, -1, 1);
		Assert.Equal("Lamp", name.GetComponent<TextMesh>().text);
		Host.RunSeconds(5);
		Assert.Equal(1000, name.position.x);

		TapTo("NextRoomButton", "BathroomRoom");
		int heard = Host.PlayedClips.Count;
		// From the bathroom the next room is not bought, so the store opens, and the clips heard
		// are the unlocked one and then the locked one.
		TapTo("NextRoomButton", "Store");
		Assert.Equal(new[] { "NextRoomUnlocked0", "NextRoomLocked0" }, Host.PlayedClips.Skip(heard).Where(c => c.StartsWith("NextRoom")));
	}

	[Fact]
	public void IdleInARoomTheTwoPromptsTakeTurns()
	{
		StartInParentsRoom();
		int heard = Host.PlayedClips.Count;
		// Over 27 s idle, the help-me-find prompt plays first and the tap-on-things prompt after
		// it.
		Host.RunSeconds(27);
		Assert.Equal(new[] { "CanYouHelpMefind", "YouCanTapOnThings" }, Host.PlayedClips.Skip(heard).Where(c => c.Contains("You")));
	}
}
