/*
 * Tests of the club feature. The constructor switches the static feature flag on and Dispose
 * switches it off, so only these tests run with it. StartInTheHouse points the club manager at a
 * feed file on disk before entering the house. The tests then check joining and inviting, the
 * behaviour with the connection lost, and a feed that cannot be read.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ClubTest : GameTest, IDisposable
{
	public ClubTest() => RalvezaCst.MELVARIO_FEATURE_ENABLED = true;
	public void Dispose() => RalvezaCst.MELVARIO_FEATURE_ENABLED = false;

	/// <summary>Starts to the house, the club's server replaced by the feed file (or the given one).</summary>
	void StartInTheHouse(string feed = "Feed.xml")
	{
		StartToTitle();
		MelvaRioManager.Instance.SetBaseUrl(new Uri(Path.Combine(Host.ResourcesPath, "MelvaRio", feed)).AbsoluteUri);
		TapTo("PlayButton", "HouseMenu");
	}

	[Fact]
	public void JoiningTheClubMakesAMemberWhoCanInviteByEmail()
	{
		StartInTheHouse();
		TapTo("ClubButton", "MelvaRioAbout");
		TapTo("JoinButton", "MelvaRioCongratulations");
		TapTo("InviteButton", "MelvaRioInviteFriends");
		TapTo("EmailButton", "MelvaRioCongratulations");
		// The one SendEmail call's arguments, joined with commas: the title, the HTML body, True
		// and SharingManager.
		Assert.Equal(new[] { "Join me in the MelvaRio club!,<h2>The MelvaRio club</h2><b>Hello!</b> I joined the MelvaRio club in Ralveza's House of Puzzles. Come and join me!,True,SharingManager" },
			JavaCalls("SendEmail"));
		TapTo("ExitButton", "HouseMenu");
		Assert.Contains("LogEvent(MelvaRioBonusUnlocked)", FlurryTracking.Calls);

		// Restart also resets static state, so the feature flag has to be set again. Membership
		// can then only come from what was saved before.
		Restart();
		RalvezaCst.MELVARIO_FEATURE_ENABLED = true;
		StartToTitle();
		Assert.True(MelvaRioManager.Instance.IsMelvaRioMember);
	}

	[Fact]
	public void TheClubNeedsTheConnection()
	{
		StartInTheHouse();
		// With no connection, the club button leads to a popup that holds a NoInternet object
		// instead of the club.
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		TapTo("ClubButton", "NoInternetPopup");
		Assert.NotNull(Scenes.Find("NoInternet"));
		TapTo("BackButton", "HouseMenu");

		Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		TapTo("ClubButton", "MelvaRioAbout");
		// Losing the connection while the about view is open must return to the house within five
		// seconds and leave a network error on the manager.
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		RunUntil(() => ViewName == "HouseMenu", 5);
		Assert.Equal(MelvaRioManager.eErrors.NETWORK_CONNECTION, MelvaRioManager.Instance.ErrorID);
	}

	[Fact]
	public void AFeedThatCannotBeReadClosesTheClub()
	{
		// Missing.xml does not exist, so the file read fails with an error. Tap is used instead of
		// TapTo because the view is expected never to leave the house.
		StartInTheHouse("Missing.xml");
		Tap("ClubButton");
		Host.RunSeconds(2);
		Assert.Equal("HouseMenu", ViewName);
		Assert.Equal(MelvaRioManager.eErrors.FEED_ERROR, MelvaRioManager.Instance.ErrorID);
	}
}
