/*
 * Drives the house menu through the shared GameTest helpers and checks what the menu does. Each
 * test starts at the title and uses StartToHouse to tap into the menu. It then reads the outcome
 * from recorded Java calls, played clips, saved preferences, sprite colours and the zoom camera.
 */
using UnityEngine;
using Xunit;

public class HouseMenuTest : GameTest
{
	/// <summary>
	/// Evaluated on each access, so it always reads the camera of the CameraZoom found at that
	/// moment.
	/// </summary>
	static Camera ZoomCamera => Object.FindObjectOfType<CameraZoom>().MainCamera;

	void StartToHouse()
	{
		StartToTitle();
		TapTo("PlayButton", "HouseMenu");
	}

	[Fact]
	public void TapsReachTheMenuAndTheFlowOpensViewsWithWhereFromAndTheButtonsParameters()
	{
		StartToHouse();
		// The first arrival comes from the title, so no back-to-menu interstitial has been asked
		// for yet.
		Assert.DoesNotContain("RALVEZA_BackToMainMenu", JavaCalls("showInterstitialAtLocation"));

		TapTo("ParentsButton", "ParentsRoom");
		// The tapped room's enum value is saved under HOUSE_BUTTON_INDEX before the room opens.
		Assert.Equal((int)HouseButton.HouseButtonSelected.ParentsButton, PlayerPrefs.GetInt("HOUSE_BUTTON_INDEX"));
		TapTo("Puzzle2", "PuzzleScene");
		Host.RunSeconds(1);
		Tap("EasyButton");
		// Puzzle2 in room 2 with the easy choice must give Scenes.PuzzleIndex(2, 1), so the
		// button's parameters reach PuzzleData.
		Assert.Equal(Scenes.PuzzleIndex(2, 1), Object.FindObjectOfType<PuzzleData>().m_PuzzleIndex);
		TapTo("BackButton", "ParentsRoom");
		// Coming back from a room, not from the title, the menu shows its interstitial.
		TapTo("HomeButton", "HouseMenu");
		Assert.Contains("RALVEZA_BackToMainMenu", JavaCalls("showInterstitialAtLocation"));
	}

	[Fact]
	public void RoomsOpenAfterTheZoomEvenOverAClearBackgroundAndALockedOneOpensTheStore()
	{
		StartToHouse();
		Tap("ParentsButton");
		Host.RunSeconds(0.35f);
		// At 0.35 s the orthographic size must lie between 129 and 383, meaning the zoom has
		// started but not ended, while the camera has moved right.
		Assert.InRange(ZoomCamera.orthographicSize, 129, 383);
		Assert.True(ZoomCamera.transform.position.x > 0);
		// The room opens only after the zoom, within 3 s, and the unlocked clip plays.
		RunUntil(() => ViewName == "ParentsRoom", 3);
		Assert.Contains("Unlocked0", Host.PlayedClips);

		// The zoom runs while any of size, position and fade is not there yet.
		TapTo("HomeButton", "HouseMenu");
		// A background that is already clear leaves the fade nothing to do, yet the size and
		// position still have to zoom.
		Scenes.Find("Background").GetComponent<tk2dSprite>().color = Color.clear;
		Tap("KitchenButton");
		Host.RunSeconds(0.35f);
		Assert.InRange(ZoomCamera.orthographicSize, 129, 383);
		// The kitchen is locked at the start, so the zoom ends in the store and the locked clip
		// plays.
		RunUntil(() => ViewName == "Store", 3);
		Assert.Contains("Locked0", Host.PlayedClips);
	}

	[Fact]
	public void NewStarsFadeInOneAfterTheOtherAndAreSavedOnceAtTheEnd()
	{
		// Two puzzles of the parents' room finished this session: their stars are not saved yet.
		SaveManager.Instance.SetStarsAcquired(2, 2);
		StartToHouse();
		tk2dSprite star0 = Scenes.Find("ParentsButton/Star0").GetComponent<tk2dSprite>(), star1 = Scenes.Find("ParentsButton/Star1").GetComponent<tk2dSprite>();
		Host.RunSeconds(0.5f);
		// At 0.5 s the first star is part way through its fade, while the second is still fully
		// opaque.
		Assert.InRange(star0.color.a, 0.01f, 0.99f);
		Assert.Equal(1, star1.color.a);
		Host.RunSeconds(1.2f);
		Assert.Equal(0, star0.color.a);
		Assert.InRange(star1.color.a, 0.01f, 0.99f);
		// While the second star still fades, nothing has been saved yet.
		Assert.Equal(0, SaveManager.Instance.GetPreviousStarsAcquired(2));
		Host.RunSeconds(1);
		Assert.Equal(0, star1.color.a);
		// Only after both fades is the count of 2 saved as the previous stars.
		Assert.Equal(2, SaveManager.Instance.GetPreviousStarsAcquired(2));
	}

	[Fact]
	public void PrivacyOpensTheWebViewAndBackMovesTheAppBehind()
	{
		StartToHouse();
		Tap("PrivacyButton");
		// The privacy button sends exactly one web-view call with its address.
		Assert.Equal(new[] { "http://www.privacy-site.example/?p=privacy&hide_topbar=yes" }, JavaCalls("ShowWebView"));

		Host.PressKey(KeyCode.Escape);
		// Escape on the menu calls moveTaskToBack with true and leaves the view unchanged.
		Assert.Equal("True", Assert.Single(JavaCalls("moveTaskToBack")));
		Assert.Equal("HouseMenu", ViewName);
	}

	[Fact]
	public void ARestoreReloadsTheMenuWithTheRestoredRoomsOpen()
	{
		StartToHouse();
		GameObject menu = Scenes.Find("HouseMenu");
		// Marks the kitchen product as paid before the restore asks the billing.
		InAppStore_Android.MarkPaid("com.example.ralvezahouseofpuzzles.kitchen");
		// The billing's answer comes while the house shows.
		InAppStore.Instance.RestorePurchases();
		// The menu counts as reloaded only once a HouseMenu object other than the one kept above
		// exists.
		RunUntil(() => ViewName == "HouseMenu" && Scenes.Find("HouseMenu") != menu, 3);
		Assert.Equal(ActionStateUIButton.MenuItemState.unlocked, Scenes.Find("KitchenButton").GetComponent<HouseButton>().MenuState);
	}
}
