using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// No scene of the game uses the animation scripts yet: each test builds the objects as a scene would, with the
/// animation scenes AnimationManager loads by name (a root named like the scene holding one sprite with a 3-frame clip).
/// </summary>
public class AnimationTest : GameTest
{
	AnimationManager m_Manager;

	static void AnimationScene<T>(string name, bool loop = false) where T : Component => Host.RegisterScene(name, () =>
	{
		var sprite = new GameObject(name + "Sprite").AddComponent<tk2dAnimatedSprite>();
		sprite.transform.parent = new GameObject(name).transform;
		sprite.anim = sprite.gameObject.AddComponent<tk2dSpriteAnimation>();
		sprite.anim.clips = new[] { new tk2dSpriteAnimationClip { frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() },
			fps = 10, wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once } };
		sprite.gameObject.AddComponent<T>();
	});

	/// <summary>Builds the animation manager, the main camera and the objects.</summary>
	void Build(Action build) => Host.Build(() =>
	{
		m_Manager = new GameObject("AnimationManager").AddComponent<AnimationManager>();
		Camera camera = new GameObject("MainCamera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 384;
		camera.transform.position = new Vector3(0, 0, -10);
		build();
	});

	/// <summary>A container of Idle, Wave and Jump with the sequences "Hello" (Wave then Jump) and "Idle".</summary>
	AnimationContainer Character()
	{
		AnimationScene<AnimationContent>("Idle", true);
		AnimationScene<AnimationContent>("Wave");
		AnimationScene<AnimationContent>("Jump");
		AnimationContainer c = null;
		Build(() =>
		{
			c = new GameObject("Character").AddComponent<AnimationContainer>();
			c._AnimationNamesList = new[] { "Idle", "Wave", "Jump" };
			c._AnimationDefinitionNames = new[] { "Hello", "Idle" };
			c._AnimationSequences = new[] { new AnimationSequenceDefinition { _Sequence = new[] { 1, 2 } }, new AnimationSequenceDefinition { _Sequence = new[] { 0 } } };
			c._AnimationSequencesClipID = new[] { new AnimationSequenceIDDefinition { _SequenceID = new[] { 0, 0 } }, new AnimationSequenceIDDefinition { _SequenceID = new[] { 0 } } };
			c._AnimationSequencesFrameID = new AnimationSequenceIDDefinition[0];
			c._RegisteredScriptName = "";
		});
		return c;
	}

	static string Shown(Component c) => string.Join(",", c.GetComponentsInChildren<tk2dAnimatedSprite>().Select(s => s.name));
	static string[] Loaded(Component c) => c.GetComponentsInChildren<tk2dAnimatedSprite>(true).Select(s => s.name).OrderBy(n => n).ToArray();

	[Fact]
	public void AContainerPlaysItsSequencesFromTheScenesItLoadsAndUnloadsTheOnesItLeft()
	{
		AnimationContainer c = Character();
		c.animationSequenceCompleteDelegate = () => c.PlayAnimationSequence("Idle");
		c.PlayAnimationSequence("Hello");
		var shown = new List<string>();
		RunUntil(() =>
		{
			if (Shown(c) != "" && Shown(c) != shown.LastOrDefault()) shown.Add(Shown(c));
			return shown.Count == 3;
		}, 5);
		Host.RunSeconds(1);

		Assert.Equal(new[] { "WaveSprite", "JumpSprite", "IdleSprite" }, shown);
		Assert.True(c.IsAnimationSequencePlaying("Idle"));
		Assert.Equal(new[] { "IdleSprite" }, Loaded(c));
	}

	class Director : LazyLoadingAnimationContainerManager
	{
		public ManagedLazyLoadingAnimationContainer Ready, Finished;
		public override void LazyLoadingAnimationContainerReady(ManagedLazyLoadingAnimationContainer c) => Ready = c;
		public override void LazyLoadingAnimationContainerFinished(ManagedLazyLoadingAnimationContainer c) => Finished = c;
	}

	static T Lazy<T>(string name, float x) where T : LazyLoadingAnimationContainer
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		T c = go.AddComponent<T>();
		c._AnimationNamesList = new[] { "Idle", "Tap" };
		return c;
	}

	[Fact]
	public void ALazyContainerPlaysOnTapThenIdlesAndAManagedOneWaitsForItsManager()
	{
		AnimationScene<LazyLoadingAnimation>("Idle", true);
		AnimationScene<LazyLoadingAnimation>("Tap");
		LazyLoadingAnimationContainer lazy = null;
		ManagedLazyLoadingAnimationContainer managed = null;
		Director director = null;
		Build(() =>
		{
			lazy = Lazy<LazyLoadingAnimationContainer>("Lazy", -200);
			managed = Lazy<ManagedLazyLoadingAnimationContainer>("Managed", 200);
			managed.m_Manager = director = new GameObject("Director").AddComponent<Director>();
		});
		Host.RunFrames(1);
		lazy.PlayIdleAnimation();
		Host.RunSeconds(0.5f);
		Assert.Equal("IdleSprite", Shown(lazy));

		Tap("Lazy");
		RunUntil(() => Shown(lazy) == "TapSprite", 1);
		RunUntil(() => Shown(lazy) == "IdleSprite", 2);
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { "IdleSprite" }, Loaded(lazy));

		Tap("Managed");
		Host.RunSeconds(1);
		Assert.Same(managed, director.Ready);
		Assert.Equal(ManagedLazyLoadingAnimationContainer.ManagedAnimationState.loaded, managed.GetManagedAnimationState());
		Assert.Equal("", Shown(managed));
		managed.PlayPendingAnimation();
		Assert.Equal("TapSprite", Shown(managed));
		RunUntil(() => director.Finished == managed, 1);

		// A container that found no animation manager is torn down quietly.
		UnityEngine.Object.Destroy(m_Manager.gameObject);
		Host.RunFrames(1);
		LazyLoadingAnimationContainer alone = null;
		Host.Build(() => alone = Lazy<LazyLoadingAnimationContainer>("Alone", 0));
		Host.RunFrames(1);
		UnityEngine.Object.Destroy(alone.gameObject);
		Host.RunFrames(1);
		Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheManagerLoadsANameOnceAndStoppingTasksDropsEveryWaitingOne()
	{
		AnimationContainer c = Character();

		// A name asked twice is loaded once, under a key RemoveAnimations finds again.
		m_Manager.LoadAnimations(c, null, "Idle");
		m_Manager.LoadAnimations(c, null, "Idle");
		m_Manager.LoadAnimations(c, null, "Wave");
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { "IdleSprite", "WaveSprite" }, Loaded(c));
		m_Manager.RemoveAnimations(c, "Wave");
		Assert.Equal(new[] { "IdleSprite" }, Loaded(c));

		// Stopping the owner's tasks cancels the running load and drops every waiting one.
		m_Manager.LoadAnimations(c, null, "Wave");
		m_Manager.LoadAnimations(c, null, "Jump");
		m_Manager.LoadAnimations(c, null, "Jump");
		m_Manager.StopAllTaskFromOwner(c);
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { "IdleSprite" }, Loaded(c));

		// A stopped load holds the queue until it ends: the same name asked again loads after it.
		m_Manager.LoadAnimations(c, null, "Wave");
		m_Manager.StopAllTaskFromOwner(c);
		m_Manager.LoadAnimations(c, null, "Wave");
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { "IdleSprite", "WaveSprite" }, Loaded(c));

		// Stopping all but one name keeps only that one's loads.
		foreach (string name in new[] { "Jump", "Jump", "Jump", "Wave", "Jump" })
			m_Manager.LoadAnimations(c, null, name);
		Assert.True(m_Manager.StopAllTaskFromOwnerExcept(c, "Wave"));
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { "IdleSprite", "WaveSprite" }, Loaded(c));

		// Cancelling deletions drops every waiting unload.
		m_Manager.LoadAnimations(c, null, "Jump");
		m_Manager.UnloadUnusedAnimations(c, null);
		m_Manager.UnloadUnusedAnimations(c, null);
		Assert.True(m_Manager.CancelDeletions(c, "Idle"));
		Host.RunSeconds(0.5f);
		Assert.Equal(new[] { "IdleSprite", "JumpSprite", "WaveSprite" }, Loaded(c));

		// An owner that never loaded anything has nothing marked for deletion.
		object stranger = new object();
		m_Manager.UnloadUnusedAnimations(stranger, null);
		Assert.False(m_Manager.IsAnimationMarkedForDeletion(stranger, "Idle"));
	}
}
