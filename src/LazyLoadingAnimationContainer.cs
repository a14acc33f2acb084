/*
 * Pairs each animation scene name with a slot for its loaded sprite, loads empty slots on demand
 * through AnimationManager, and plays them. When PlayAnimation meets an empty slot, it asks the
 * manager to load that scene and polls in a coroutine until AddDynamicAnimation, reached when the
 * loaded LazyLoadingAnimation is attached to this container, fills the slot. Switching to another
 * sprite deactivates the old one and queues an unload of this owner's unused animations. Finished
 * clips fall back to index 0, the idle animation.
 */
using UnityEngine;
using System.Collections;

public class LazyLoadingAnimationContainer : MonoBehaviour, ITouchable
{
	protected TouchableComponent _touchableCtrl;
	public string[] _AnimationNamesList;
	public tk2dAnimatedSprite[] _SpriteAnimations;
	public tk2dAnimatedSprite _lastPlayedAnimatedSprite;
	public TouchHandler.Priority _TouchPriority = TouchHandler.Priority.Lowest;
	protected AnimationManager _animationManager;
	
	public int _TapPlayAnimationIndex = 1;
	public int _TalkPlayAnimationIndex = 1;

	protected bool _isActive = true;
	protected float uniqueID = -1;

	protected virtual void Start()
	{
		// A sprite array whose length differs from the name list is replaced by an empty one, so
		// every slot starts null and is loaded lazily.
		if (_SpriteAnimations == null ||
			_SpriteAnimations.Length != _AnimationNamesList.Length)
		{
			_SpriteAnimations = new tk2dAnimatedSprite[_AnimationNamesList.Length];
		}
		
		_touchableCtrl = new TouchableComponent(this);
		_touchableCtrl.RegisterTouchComponent(_TouchPriority);
		
		if (_animationManager == null)
		{
			GameObject go = GameObject.Find( "AnimationManager" );
			if (go != null)
			{
				_animationManager = go.GetComponent<AnimationManager>();
			}
		}
		
		// An auto-playing first sprite counts as the one last played, so the unload pass keeps it
		// and PlayAnimation(0, 0) does not swap it.
		if (_SpriteAnimations != null && _SpriteAnimations.Length > 0 &&
			_SpriteAnimations[0] != null &&
			_SpriteAnimations[0].playAutomatically)
		{
			_lastPlayedAnimatedSprite = _SpriteAnimations[0];
		}
	}
	
	protected virtual void OnDestroy()
	{				
		StopAllCoroutines();
		
		_lastPlayedAnimatedSprite = null;
		// No AnimationManager may have been found in Start.
		if (_animationManager != null)
		{
			// Tasks are stopped before animations are removed, so a load still running is
			// cancelled and the manager destroys its result instead of attaching it to this
			// destroyed container.
			_animationManager.StopAllTaskFromOwner(this);

			_animationManager.RemoveAnimations(this, _AnimationNamesList);
		}
		_animationManager = null;

		if (_touchableCtrl != null)
		{
			_touchableCtrl.UnregisterTouchComponent();
			_touchableCtrl = null;
		}
		
		if (_SpriteAnimations != null)
		{
			for (int i = 0; i < _SpriteAnimations.Length; ++i)
			{
				_SpriteAnimations[i] = null;
			}
			_SpriteAnimations = null;
		}

		if (_AnimationNamesList != null)
		{
			for (int i = 0; i < _AnimationNamesList.Length; ++i)
			{
				_AnimationNamesList[i] = null;
			}
			_AnimationNamesList = null;
		}
	}

	#region ITouchable Properties
	public bool IsActive
	{ 
		get { return _isActive; }
		set { _isActive = value; }
	}
	#endregion

	/// <summary>
	/// Only the first slot whose name matches gets the sprite; an unknown name leaves no slot
	/// filled, though the delegates are still hooked.
	/// </summary>
	public void AddDynamicAnimation(tk2dAnimatedSprite sprite, string spriteName)
	{
		sprite.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(SpriteCompleteDelegate);
		sprite.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(SpriteEventDelegate);

		for (int i = 0; i < _AnimationNamesList.Length; ++i)
		{
			string animName = _AnimationNamesList[i];
			if (animName == spriteName)
			{
				_AnimationNamesList[i] = spriteName;
				_SpriteAnimations[i] = sprite;
				break;
			}
		}
	}
	
	/// <summary>
	/// Only the sprite is cleared; the name stays, so a later PlayAnimation loads that slot again.
	/// </summary>
	public void RemoveDynamicAnimation(string spriteName)
	{
		if (_AnimationNamesList == null) return;
		
		for (int i = 0; i < _AnimationNamesList.Length; ++i)
		{
			if (_AnimationNamesList[i] == spriteName)
			{
				_SpriteAnimations[i] = null;
				break;
			}
		}
	}

	/// <summary>
	/// Forces the idle animation is triggered regardless of its SMB status.
	/// </summary>
	public void ForceIdleAnimation()
	{
		// Stopping coroutines also drops any PendingPlayAnimation waiters, so an earlier request
		// cannot replace idle once its load ends.
		StopAllCoroutines();
		_animationManager.StopAllTaskFromOwner(this);
		
		PlayAnimation(0, 0);
	}
	
	public void PlayTalkAnimation()
	{
		PlayAnimation(_TalkPlayAnimationIndex, 0);
	}
	
	public virtual void PlayIdleAnimation()
	{
		PlayAnimation(0, 0);
	}

	protected virtual void SpriteCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		PlayAnimation(0, 0); // Idle
	}
	
	protected virtual void SpriteEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
	}
	
	/// <summary>
	/// An empty slot is loaded and awaited, a different sprite is swapped in, and the current
	/// sprite gets its delegates hooked again and restarts clipId.
	/// </summary>
	public void PlayAnimation(int animIndex, int clipId)
	{
		if (_SpriteAnimations[animIndex] == null)
		{
			string[] animNames = {_AnimationNamesList[animIndex]};
			// The manager skips names already held for this owner, so repeated calls do not load a
			// scene twice.
			_animationManager.LoadAnimations(this, null, animNames);
			
			StartCoroutine(PendingPlayAnimation(animIndex, clipId));
		}
		else
		if (_lastPlayedAnimatedSprite != _SpriteAnimations[animIndex])
		{
			ReplaceAndPlay(animIndex, clipId);
		}
		else
		if (_lastPlayedAnimatedSprite._clipId != clipId)
		{
			_lastPlayedAnimatedSprite.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(SpriteCompleteDelegate);
			_lastPlayedAnimatedSprite.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(SpriteEventDelegate);
			_lastPlayedAnimatedSprite.Play(clipId);
		}
		else
		{
			_lastPlayedAnimatedSprite.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(SpriteCompleteDelegate);
			_lastPlayedAnimatedSprite.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(SpriteEventDelegate);
			_lastPlayedAnimatedSprite.Play(clipId);
		}
	}
	
	protected virtual void ReplaceAndPlay(int animIndex, int clipId)
	{
		bool destroyCase = false;
		if (_lastPlayedAnimatedSprite != null)
		{
			GameObjectPre4Support.SetActivePre4(_lastPlayedAnimatedSprite.gameObject, false);
			destroyCase = true;
		}
		
		_lastPlayedAnimatedSprite = _SpriteAnimations[animIndex];
		GameObjectPre4Support.SetActivePre4(_lastPlayedAnimatedSprite.gameObject, true);

		if (destroyCase)
		{
			// The new sprite is already the last played one here; the unload pass can run at once
			// and destroys every root whose sprite is not the last played, so this order keeps the
			// new one alive.
			_animationManager.UnloadAllUnusedAnimations(this, null);
		}
		
		_lastPlayedAnimatedSprite.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(SpriteCompleteDelegate);
		_lastPlayedAnimatedSprite.animationEventDelegate = new tk2dAnimatedSprite.AnimationEventDelegate(SpriteEventDelegate);

		_lastPlayedAnimatedSprite.Play(clipId);
	}
	
	/// <summary>
	/// Polls once a frame until the slot is filled or this container's coroutines are stopped.
	/// </summary>
	protected virtual IEnumerator PendingPlayAnimation(int animIndex, int clipId)
	{
		while (_SpriteAnimations[animIndex] == null)
		{
			yield return null;
		}
		
		ReplaceAndPlay(animIndex, clipId);
	}
	
	#region ITouchable Methods
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		return true;
	}
	
	public virtual void OnTouchMoved (TouchEvent evt)
	{
	}
	
	/// <summary>
	/// A tap plays clip 0 of the tap index only while active; when it completes,
	/// SpriteCompleteDelegate returns to idle.
	/// </summary>
	public virtual void OnTouchEnded (TouchEvent evt)
	{
		if (_isActive)
		{
			this.PlayAnimation(_TapPlayAnimationIndex, 0);
		}
	}
	#endregion
}
