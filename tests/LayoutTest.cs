/*
 * Builds small scenes by hand inside Host.Build and checks the interpolation, anchor, scalable
 * box, loading bar, section collider, platform and touch-group components on them. The helpers do
 * the building: Obj places an object at x under an optional parent, Piece adds a mesh w units wide
 * and 40 high, and MainCamera adds an orthographic camera of size 384. Each test then runs frames
 * or seconds and compares positions, sizes, colours and states against worked values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static RalvezaInterpolationAnimation;

/// <summary>The interpolation and layout helpers no scene uses yet, each built as a scene would build it.</summary>
public class LayoutTest : GameTest
{
	static GameObject Obj(string name, float x = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		// The parent is set before localPosition, so x is local to the parent; y and z stay 0.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, 0, 0);
		return go;
	}

	/// <summary>A drawn piece w units wide.</summary>
	static GameObject Piece(string name, float x, float w, GameObject parent)
	{
		GameObject go = Obj(name, x, parent);
		go.AddComponent<MeshRenderer>();
		// The two vertices span -w/2 to w/2 in x and -20 to 20 in y, so the mesh bounds are w by
		// 40, centred on the object.
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-w / 2, -20, 0), new Vector3(w / 2, 20, 0) } };
		return go;
	}

	static Camera MainCamera(float x = 0)
	{
		Camera camera = Obj("MainCamera", x).AddComponent<Camera>();
		// The MainCamera tag lets components that use Camera.main find this camera.
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 384;
		return camera;
	}

	[Fact]
	public void InterpolationsReachTheirTargetsPauseStopAndChainFromTheirCallback()
	{
		GameObject box = null;
		tk2dSprite star = null;
		Camera camera = null;
		Host.Build(() => (box, star, camera) = (Obj("Box"), Obj("Star").AddComponent<tk2dSprite>(), MainCamera()));

		// The move's callback moves it back.
		Vector3 reached = default;
		// Moves x to 100 over 1 s. The callback records where the move ended and starts a move
		// back to zero, so chaining from the callback is exercised.
		InterpolateObject(box, new Vector3(100, 0, 0), Vector3.zero, Vector3.one * 2, 1, EaseInOutType.Linear, b =>
		{
			reached = b.transform.localPosition;
			InterpolateObject(b, Vector3.zero, Vector3.zero, Vector3.one, 1).Start();
		}).Start();

		// Half way a fade is stopped where it is, handing on its sprite, and a zoom paused.
		GameObject faded = null;
		var fade = InterpolateSpriteColor(star, Color.clear, 1, EaseInOutType.Linear, s => faded = s);
		var zoom = InterpolateCamera(camera, camera.transform.position, Vector3.zero, 192, 1, EaseInOutType.Linear, null);
		fade.Start();
		zoom.Start();
		Host.RunSeconds(0.5f);
		// Stopping near half way should leave alpha around 0.5 and hand the sprite's object to the
		// callback.
		fade.Stop();
		zoom.Pause(true);
		// One frame lets the stop and the pause take effect before the values are read.
		Host.RunFrames(1);
		float alpha = star.color.a, size = camera.orthographicSize;
		Host.RunSeconds(0.6f);
		Assert.InRange(alpha, 0.4f, 0.6f);
		// After 0.6 s more, neither the stopped fade nor the paused zoom has changed.
		Assert.Equal((alpha, size), (star.color.a, camera.orthographicSize));
		Assert.Same(star.gameObject, faded);

		// A fade of no duration puts the alpha at once; a resumed zoom goes on from where it paused.
		InterpolateSpriteColor(star, Color.clear, 0, EaseInOutType.Linear, null);
		zoom.Pause(false);
		Host.RunSeconds(0.1f);
		Assert.Equal(0, star.color.a);
		// Paused near 288, half way from 384 to 192, the zoom runs 0.1 s more at linear speed,
		// which gives about 269.
		Assert.InRange(camera.orthographicSize, 230, 300);
		Host.RunSeconds(1.2f);
		Assert.Equal(192, camera.orthographicSize);
		Assert.Equal(new Vector3(100, 0, 0), reached);
		Assert.Equal(Vector3.zero, box.transform.localPosition);
		// Once every interpolation has finished, no object whose name ends in _interpolation is
		// left.
		Assert.DoesNotContain(Host.SceneObjects, go => go.name.EndsWith("_interpolation"));

		// Easing over an empty or a descending range.
		Assert.Equal(1, MathfPlus.EaseInOutInterpolation(5, 5, 5, MathfPlus.EaseInOutType.Quad));
		// 7.5 is half way down the descending range from 10 to 5, and quad easing gives 0.5 at the
		// midpoint.
		Assert.Equal(0.5f, MathfPlus.EaseInOutInterpolation(10, 5, 7.5f, MathfPlus.EaseInOutType.Quad), 3);
	}

	[Fact]
	public void AnAnchorPutsItsObjectOnTheCamerasEdges()
	{
		RalvezaAnchor anchor = null;
		Host.Build(() =>
		{
			anchor = Obj("Corner").AddComponent<RalvezaAnchor>();
			anchor.m_Camera = MainCamera(100);
			(anchor.m_Horizontal, anchor.m_Vertical) = (RalvezaAnchor.HorizontalAnchor.Right, RalvezaAnchor.VerticalAnchor.Top);
		});
		Host.RunFrames(1);
		// The camera sits at x 100 with half height 384, and the right edge at 612 means half
		// width 512, so 100 + 512 = 612 and the top is 384.
		Assert.Equal((612f, 384f), (anchor.transform.position.x, anchor.transform.position.y));

		(anchor.m_Horizontal, anchor.m_Vertical) = (RalvezaAnchor.HorizontalAnchor.Left, RalvezaAnchor.VerticalAnchor.Bottom);
		Host.RunFrames(1);
		// The opposite corner gives 100 - 512 = -412 and -384.
		Assert.Equal((-412f, -384f), (anchor.transform.position.x, anchor.transform.position.y));
	}

	[Fact]
	public void AScalableBoxTilesItsMiddleOverTheContentAndMovesItsEnd()
	{
		ScalableBox box = null;
		Host.Build(() =>
		{
			box = Obj("Box").AddComponent<ScalableBox>();
			box.m_LeftPiece = Piece("Left", -50, 40, box.gameObject);
			box.m_MiddlePiece = Piece("Middle", 0, 20, box.gameObject);
			box.m_RightPiece = Piece("Right", 50, 40, box.gameObject);
			box.m_ExpendAnchor = Obj("Anchor", 200, box.gameObject).transform;
		});
		Host.RunFrames(1);

		// Content 95 and 20% more need 114: the ends give 80, the rest is 1.7 middles of 20, so 2 tiles.
		box.UpdateBoxSize(95);
		// The tile count sets both the middle piece's x scale and its texture's x tiling, so the
		// pattern repeats rather than stretches.
		Assert.Equal(2, box.m_MiddlePiece.transform.localScale.x);
		Assert.Equal(2, box.m_MiddlePiece.renderer.material.mainTextureScale.x);
		// The right end is moved onto the expand anchor at x 200.
		Assert.Equal(200, box.m_RightPiece.transform.position.x);
		box.UpdateBoxSize(50);
		// 50 plus 20% is 60, less than the 80 the ends already give, so no middle tile remains.
		Assert.Equal(0, box.m_MiddlePiece.transform.localScale.x);
	}

	[Fact]
	public void OnLoadOtherPlatformsObjectsGoAndABundlesListedObjectsHide()
	{
		GameObject android = null, iPhone = null, hidden = null;
		Host.Build(() =>
		{
			android = Obj("AndroidOnly");
			android.AddComponent<PlatformSpecificObject>().m_Platforms.Add(RuntimePlatform.Android);
			iPhone = Obj("IPhoneOnly");
			iPhone.AddComponent<PlatformSpecificObject>().m_Platforms.Add(RuntimePlatform.IPhonePlayer);
			hidden = Obj("Hidden", 0, Obj("Bundle"));
			// The parent bundle lists the child among its inactive objects.
			hidden.transform.parent.gameObject.AddComponent<AssetBundlePrefab>().m_InactiveObjects = new List<GameObject> { hidden };
		});
		// The Android object stays but loses its PlatformSpecificObject, while the iPhone-only one
		// is destroyed, which Unity's == null reports.
		Assert.True(android != null && android.GetComponent<PlatformSpecificObject>() == null);
		Assert.True(iPhone == null);
		Assert.False(hidden.activeSelf);
	}

	[Fact]
	public void ALoadingBarFillsBetweenItsAnchorsAndNeverGoesBack()
	{
		LoadingBar bar = null;
		Host.Build(() =>
		{
			GameObject go = Obj("Bar");
			go.AddComponent<MeshRenderer>();
			bar = go.AddComponent<LoadingBar>();
			(bar.MinAnchor, bar.MaxAnchor) = (Obj("Min", -100, go).transform, Obj("Max", 100, go).transform);
			bar.Pecentage = Obj("Text", 0, go).AddComponent<TextMesh>();
		});
		Host.RunFrames(1);
		bar.UpdateLoadingBar(24.2f);
		bar.UpdateLoadingBar(10);
		// 24.2 is shown as 25%, and the later 10 does not lower it.
		Assert.Equal("25%", bar.Pecentage.text);
		// The fill uses the exact 24.2, not the rounded text: -100 + 0.242 × 200 = -51.6.
		Assert.Equal(-51.6f, bar.renderer.material.GetFloat("_PositionTop"), 3);
	}

	[Fact]
	public void ASectionFitsItsColliderToItsPictures()
	{
		BoxCollider collider = null;
		Host.Build(() =>
		{
			GameObject section = Obj("Section", 100);
			collider = section.AddComponent<BoxCollider>();
			Piece("Title", -50, 40, section);
			Piece("Picture", 80, 20, section);
		});
		// Title spans local -70 to -30 and Picture 70 to 90, so with the section at 100 the world
		// span is 30 to 190, giving centre 110, width 160 and height 40.
		collider.gameObject.AddComponent<MelvaRioSectionContainer>().ResetBoxCollider();
		Assert.Equal((new Vector3(110, 0, 0), new Vector3(160, 40, 0)), (collider.bounds.center, collider.bounds.size));
	}

	[Fact]
	public void AHeldSlotOfAGroupStopsTheOtherSlotsButNotTheScroll()
	{
		ItemContainer a = null, b = null;
		ScrollTouchController scroll = null;
		Host.Build(() =>
		{
			MainCamera();
			GameObject list = Obj("List");
			scroll = Obj("Scroll", 0, list).AddComponent<ScrollTouchController>();
			(a, b) = (Obj("A", -200, list).AddComponent<ItemContainer>(), Obj("B", 200, list).AddComponent<ItemContainer>());
			a.gameObject.AddComponent<BoxCollider>().size = b.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			// The group lists the scroll and both slots, so it knows which touchables to hold back
			// when one is touched.
			list.AddComponent<TouchableGroup>().baseTouchableList = new List<BaseTouchable> { scroll, a, b };
		});
		Host.RunFrames(1);
		Vector2 p = Scenes.ScreenPoint(a.gameObject);
		Host.TouchDown(p.x, p.y);
		// While a is held, slot b is deactivated but the scroll stays active.
		Assert.Equal((BaseTouchable.BaseTouchableState.isDeactive, BaseTouchable.BaseTouchableState.isActive), (b.m_State, scroll.m_State));
		Host.TouchUp(p.x, p.y);
		// Releasing the touch reactivates b.
		Assert.Equal(BaseTouchable.BaseTouchableState.isActive, b.m_State);
	}
}
