using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animation container is attached to an object in a scene to contain tk2dAnimatesSprite components
/// This class is used by the AnimationManager singleton to manage the list of animation containers.
/// </summary>
public class AnimationContainer : MonoBehaviour
{
	// Defines the order that the Animation Manager will Load and Unload animations, keeping this list will allow
	// for easy error checking against the Animation Sequence Definition list
	public string[] _AnimationNamesList;

	// An array to hold the Sprites that are managed by this container
	//	WARNING!! DO NOT EDIT VALUES IN THIS ARRAY, THIS SHOULD BE handled by the AnimationManager.
	public tk2dAnimatedSprite[] _SpriteAnimations;

	// Since sprites can be played w/o using the AnimationContainer class, this allows us
	// to keep track of the sprite that was last played
	//	WARNING!! DO NOT EDIT VALUES IN THIS ARRAY, THIS SHOULD BE handled by the AnimationManager.
	public tk2dAnimatedSprite _lastPlayedAnimatedSprite;

	protected AnimationManager _animationManager = null;

	protected string _currentAnimationSequence = null;

	protected int _currentAnimationSequenceIndex = 0;

	protected int _currentAnimationSequenceSubIndex = 0;
	
	// Array of animation sequence names that clearly define the name of the animation sequences that 
	// are buried in the following arrays
	public string[] _AnimationDefinitionNames;

	public string _RegisteredScriptName;

	// Array of animation sequences, each animation sequences contains an array of indexes from the 
	// Sprite animation array to play in succession
	public AnimationSequenceDefinition[] _AnimationSequences; 

	//Array of animation sequences (structs that contain the array of clip id to play for an 
	// animation sequence at the corrosponding index in the Animation sequence array.
	public AnimationSequenceIDDefinition[] _AnimationSequencesClipID;  

	//Array of animation sequences (structs that contain the array of frame id for each animation 
	// clip to play for an animation sequence at the corrosponding index in the Animation sequence array.
	public AnimationSequenceIDDefinition[] _AnimationSequencesFrameID;

	public bool isUsingFrameIDs = false;

	public List<tk2dAnimatedSprite> _KeepLoadedSpriteAnimations = new List<tk2dAnimatedSprite>();

	protected float uniqueID = -1f;

    private string _pendingPreloadAnimationSequence = string.Empty;

	protected bool _OnPause = false;
	
	#region delegates

	public delegate void AnimationSequenceCompleteDelegate();
	public AnimationSequenceCompleteDelegate animationSequenceCompleteDelegate;

    public AnimationManager.TaskCompleteDelegate taskCompletionDelegate;

	#endregion

	/// <summary>
	/// Awake to initialize then internal behaviors and members owned by this container
	/// </summary>
	protected virtual void Awake()
	{
		if (_SpriteAnimations == null || _SpriteAnimations.Length != _AnimationNamesList.Length)
		{
			_SpriteAnimations = new tk2dAnimatedSprite[_AnimationNamesList.Length];
		}
		
		// Get the AnimationManager
		if (this._animationManager == null)
		{
			GameObject managerObject = GameObject.Find("AnimationManager");
			if (managerObject != null)
			{
				this._animationManager = managerObject.GetComponent<AnimationManager>();				
			}
		}

		this._animationManager.AddOwnerToDictionary(this);

        if (_SpriteAnimations.Length > 0 && _SpriteAnimations[0] != null && _SpriteAnimations[0].playAutomatically)
        {
            _lastPlayedAnimatedSprite = _SpriteAnimations[0];
        }
	}

	protected virtual void Start()
	{
		if(_RegisteredScriptName != string.Empty)
		{
			ScriptManager.Instance.RegisterListener(_RegisteredScriptName, this);
		}
	}

    protected virtual void OnDestroy()
    {
        taskCompletionDelegate = null;

		if(_RegisteredScriptName != string.Empty)
		{
			ScriptManager.Instance.UnregisterListener(_RegisteredScriptName);
		}

		StopCoroutine("PendingPlayAnimation");

		_lastPlayedAnimatedSprite = null;
		_animationManager.StopAllTaskFromOwner(this);

		_animationManager.RemoveAnimations(this, _AnimationNamesList);

		_animationManager.RemoveOwnerFromDictionary(this);
		_animationManager = null;

		for (int i = 0; _SpriteAnimations != null && i < _SpriteAnimations.Length; ++i)
		{
			_SpriteAnimations[i] = null;
		}

		_SpriteAnimations = null;

		for (int i = 0; _AnimationNamesList != null && i < _AnimationNamesList.Length; ++i)
		{
			_AnimationNamesList[i] = null;
		}

		_AnimationNamesList = null;

		for (int i = 0; i < _AnimationSequences.Length; ++i)
		{
			_AnimationSequences[i] = null;
		}

		_AnimationSequences = null;

		for (int i = 0; i < _AnimationSequencesClipID.Length; ++i)
		{
			_AnimationSequencesClipID[i] = null;
		}

		_AnimationSequencesClipID = null;

		for (int i = 0; i < _AnimationSequencesFrameID.Length; ++i)
		{
			_AnimationSequencesFrameID[i] = null;
		}

		_AnimationSequencesFrameID = null;
		
		_KeepLoadedSpriteAnimations.Clear();

		_AnimationDefinitionNames = null;
		_KeepLoadedSpriteAnimations = null;
		animationSequenceCompleteDelegate = null;
        taskCompletionDelegate = null;
    }

	/// <summary>
	/// Returns the name of the currently playing animation sequence.
	/// </summary>
	public string CurrentAnimationSequence { get { return _currentAnimationSequence; } }

	/// <summary>
	/// Used to add a dynamically created AnimatedSprite to the container.
	/// </summary>
	/// <param name="sprite">the tk2dSprite to add to the animation list</param>
	/// <param name="spriteName">the tk2dSprite name as a defined in the _AnimationNamesList</param>
	public void AddDynamicAnimation(tk2dAnimatedSprite sprite, string spriteName)
	{
		sprite.animationCompleteDelegate += SpriteCompleteDelegate;
		sprite.animationEventDelegate += SpriteEventDelegate;

		for (int i = 0; i < _AnimationNamesList.Length; i++)
		{
			if (_AnimationNamesList[i] == spriteName)
			{
				_AnimationNamesList[i] = spriteName;
				_SpriteAnimations[i] = sprite;
				break;
			}
		}
	}

	/// <summary>
	/// Used to remove a dynamically created AnimatedSprite to the container.
	/// </summary>
	/// <param name="spriteName">the tk2dSprite name as a defined in the _AnimationNamesList</param>
	public void RemoveDynamicAnimation(string spriteName)
	{
		if (_AnimationNamesList == null)
		{
			return;
		}

		for (int i = 0; i < _AnimationNamesList.Length; i++)
		{
			if (_AnimationNamesList[i] == spriteName)
			{
				if(_SpriteAnimations[i] != null)
				{
					if(_SpriteAnimations[i].animationCompleteDelegate != null)
						_SpriteAnimations[i].animationCompleteDelegate -= SpriteCompleteDelegate;
					
					if(_SpriteAnimations[i].animationEventDelegate != null)
						_SpriteAnimations[i].animationEventDelegate -= SpriteEventDelegate;
				}
				_SpriteAnimations[i] = null;
				break;
			}
		}
	}

	/// <summary>
	/// Used to cancel all animation loads that haven't completed yet
	/// </summary>
	public virtual void CancelPendingAnimations()
	{
		if (this.taskCompletionDelegate != null)
		{
			this.taskCompletionDelegate = null;
		}
		if (this._animationManager != null)
		{
			this._animationManager.StopAllTaskFromOwner(this);
		}

		_pendingPreloadAnimationSequence = string.Empty;
	}

	/// <summary>
	/// Used to force the name animation to play immediately.
	/// </summary>
	public virtual void ForceIdleAnimation()
	{
		ForceIdleAnimation(0);
	}

	/// <summary>
	/// Used to force the name animation to play immediately.
	/// Specify which frame of the animation to play in this overload.
	/// </summary>
	/// <param name="clipID">The index of the animation frame to play</param>
	public virtual void ForceIdleAnimation(int clipID)
	{
		ForceIdleAnimation(false, clipID);
	}

	/// <summary>
	/// Used to force the name animation to play immediately.
	/// Specify which sequenceIndex to choose from as well as which frame of the animation to play in this overload.
	/// </summary>
	/// <param name="useSequenceIndex">When true, this option signals to use the sequenceIndex variable.</param>
	/// <param name="clipID">the index of the animation frame to play</param>
	public virtual void ForceIdleAnimation(bool useSequenceIndex, int clipID)
	{
		StopCoroutine("PendingPlayAnimation");

		int sequenceIndex = 0;
		if (useSequenceIndex)
		{
			if (_AnimationSequences.Length > 0)
			{
				if(_AnimationSequences[0]._Sequence.Length > 0)
				{
					sequenceIndex = _AnimationSequences[0]._Sequence[0];
				}
			}
		}				

		if (this._lastPlayedAnimatedSprite != null)
		{
			this._lastPlayedAnimatedSprite.Stop();
		}
		
		if (this.taskCompletionDelegate != null)
		{
			this.taskCompletionDelegate -= this.AnimationLoadedCallback;
			this.taskCompletionDelegate = null;
		}

		if (this._animationManager != null && 
			sequenceIndex < this._AnimationNamesList.Length &&
			this._animationManager.StopAllTaskFromOwnerExcept(this, this._AnimationNamesList[sequenceIndex]))
		{
			// we are not able to play immediately. So trigger something to retry later
			if (GameObjectPre4Support.GetActivePre4(gameObject))
			{
				int[] objectArray = {sequenceIndex, clipID, 0};
				StartCoroutine("PendingPlayAnimation", objectArray);	
			}
			
			_pendingPreloadAnimationSequence = string.Empty;
			
			this._currentAnimationSequence = this._AnimationDefinitionNames[0];
			this._currentAnimationSequenceIndex = 0;
			this._currentAnimationSequenceSubIndex = 0;
		}
		else
		{
			_pendingPreloadAnimationSequence = string.Empty;
			
			this._currentAnimationSequence = this._AnimationDefinitionNames[0];
			this._currentAnimationSequenceIndex = 0;
			this._currentAnimationSequenceSubIndex = 0;
			
			PlayAnimation(sequenceIndex, clipID, true);
		}
	}

	/// <summary>
	/// Gets called when the sprite animation has completed.
	/// </summary>
	/// <param name="sprite">the tk2dAnimatedSprite that has finished animating</param>
	/// <param name="clipId">the index of the animation clip that just finished.</param>
	protected virtual void SpriteCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		PlayNexAnimationSequence();
	}

	/// <summary>
	/// Gets called when the sprite animation clip has an animation event that was supposed
	/// to fire at a particular frame in a clip.
	/// </summary>
	/// <param name="sprite">the tk2dAnimatedSprite that has an animation clip event firing</param>
	/// <param name="clip">the clip that the animation event belongs to</param>
	/// <param name="frame">the frame that</param>
	/// <param name="frameNum">the frame number that the animation event belongs to</param>
	protected virtual void SpriteEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		
	}
	
	/// <summary>
	/// Used to play the next animation in animation sequence that typically completes an animation
	/// sequence. Use this in conjunction with animation events to signal you AnimationContainer
	/// to immediatly play the next animation in sequence. 
	/// REGARDLESS of the animations animation complete behavior. 
	/// 
	/// REQUIRES the animation to complete at least one cycle of its animation sequence.
	/// </summary>
	/// <example>An animation with a 'until complete' behavior that has play head at the end of its animation
	/// frame strip would not complete its animation cycle UNTIL it receives an animation event signaling
	/// it to AnimationContainer that it will need to play the next animation immediately</example>
	/// <returns>True, if the next animation in the sequence could be played. 
	/// False, if the there is no more animations in the sequence, perhaps indicating that an
	/// animation sequence is complete.</returns>
	public bool PlayNexAnimationSequence()
	{
		this._currentAnimationSequenceSubIndex++;

		// check if we reached the end of the current animation sequence
		if (this._currentAnimationSequenceSubIndex < this._AnimationSequences[_currentAnimationSequenceIndex]._Sequence.Length)
		{
			if  (isUsingFrameIDs)
			{	
				this.PlayAnimation(this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence[this._currentAnimationSequenceSubIndex],
			        this._AnimationSequencesClipID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
			        this._AnimationSequencesFrameID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
			        false);
			}
			else
			{				
				this.PlayAnimation(this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence[this._currentAnimationSequenceSubIndex],
					this._AnimationSequencesClipID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
			        false);
			}
			return true;
		}
		this._currentAnimationSequenceSubIndex = 0;
		this._currentAnimationSequenceIndex = 0;
		if (this.animationSequenceCompleteDelegate != null)
		{
			this.animationSequenceCompleteDelegate();
		}
		
		return false;
	}

    public virtual void BlockingPreLoadAnimationSequence(string animationName)
    {
        if (this._pendingPreloadAnimationSequence != string.Empty)
        {
            return;
        }

        for (int nameIdx = 0; nameIdx < this._AnimationDefinitionNames.Length; nameIdx++)
        {
            if (animationName == this._AnimationDefinitionNames[nameIdx])
            {
                this._pendingPreloadAnimationSequence = this._AnimationNamesList[this._AnimationSequences[nameIdx]._Sequence[0]];
            }
        }

        this.taskCompletionDelegate += this.AnimationLoadedCallback;

        this.PreLoadAnimationSequence(animationName);
    }

    private void AnimationLoadedCallback(AnimationManager.TaskType taskType, string[] args)
    {
        foreach (string animationLoaded in args)
        {
            if (animationLoaded == this._pendingPreloadAnimationSequence)
            {
                this._pendingPreloadAnimationSequence = string.Empty; // only care about the first one..
                this.taskCompletionDelegate -= this.AnimationLoadedCallback;

                ScriptManager.Instance.LoadNextEvent();
            }
        }
    }

	
	/// <summary>
	/// Used to pre-load the the pre-defined animation animation sequence.
	/// </summary>
	/// <param name="animationName">name of the animation sequence to pre-load</param>
	/// <returns>the name of the first animation in the animation sequence that will be played</returns>
	public virtual string PreLoadAnimationSequence(string animationName)
	{
		//find the animation sequence
		for (int nameIdx = 0; nameIdx < this._AnimationDefinitionNames.Length; nameIdx++)
		{
			if (animationName == this._AnimationDefinitionNames[nameIdx])
			{
				PreLoadAnimationSequence(nameIdx, animationName);
				return this._AnimationNamesList[this._AnimationSequences[nameIdx]._Sequence[0]];
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Used to pre-load the the pre-defined animation animation sequence.
	/// </summary>
	/// <param name="sequenceIndex">Specifies which animation sequence to pre-load</param>
	/// <param name="animationName">animationName specifed when this sequence was preloaded</param>
	private void PreLoadAnimationSequence(int sequenceIndex, string animationName)
	{
		if (sequenceIndex < this._AnimationSequences.Length)
		{
			PreLoadAnimation(
				this._AnimationSequences[sequenceIndex]._Sequence[0], animationName);
		}
	}

	/// <summary>
	/// Used to load the specified animation and cancel any pending deletion that animation.
	/// </summary>
	/// <param name="animIndex">Index of tk2dAnimatedSprite to load</param>
	/// <param name="animationName">name of the animation to preload</param>
	private void PreLoadAnimation(int animIndex, string animationName)
	{
		if(this._SpriteAnimations[animIndex] == null || 
			!_animationManager.CancelDeletions(this, animationName ) )
		{
            string[] animationNameList = { this._AnimationNamesList[animIndex] };

            if (!this._animationManager.isAnimationLoading(this, this._AnimationNamesList[animIndex]))
            {
                this._animationManager.LoadAnimations(this, this.taskCompletionDelegate, animationNameList);
            }
		}
		else 
        {
            // trigger a dummy event to let the async system continue
            if (this.taskCompletionDelegate != null)
            {
                string[] animationNameList = { this._AnimationNamesList[animIndex] };
                this.taskCompletionDelegate(AnimationManager.TaskType.LoadAnimation, animationNameList);
            }
        }
	}

	/// <summary>
	/// Used to determine if a defined animatino sequence has been preloaed.
	/// </summary>
	/// <param name="animationName">The animation sequence to query for pre-load status</param>
	/// <returns>true, if the animation sequence has been preloaded</returns>
	public bool IsPreloadedAnimationSequence(string animationName)
	{
		int animSequenceIndex = -1;

		//find the animation sequence
		for (int nameIndex = 0; nameIndex < this._AnimationDefinitionNames.Length; nameIndex++)
		{
			if (animationName == this._AnimationDefinitionNames[nameIndex])
			{
				animSequenceIndex = nameIndex;
				break;
			}
		}

		if(animSequenceIndex == -1)
		{
			return false;
		}

		if(this._SpriteAnimations[this._AnimationSequences[animSequenceIndex]._Sequence[0]] != null)
		{
			return !_animationManager.IsAnimationMarkedForDeletion(this, animationName );
		}

		return false;
	}

	public bool IsAnimationSequencePlaying(string animationName)
	{
		if(this._currentAnimationSequence == animationName)
		{
			for (int i = 0; i <this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence.Length; ++i)
			{
				int idx = this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence[i];
				if(this._lastPlayedAnimatedSprite == this._SpriteAnimations[idx] && this._lastPlayedAnimatedSprite.isPlaying())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks if its defined animation contains a defined animation sequence
	/// </summary>
	/// <param name="animationName">name that specifies the sequece, set through the editor</param>
	/// <returns></returns>
	public bool HasAnimationSequenceDefined(string animationName)
	{
		for (int nameIdx = 0; nameIdx < this._AnimationDefinitionNames.Length; nameIdx++)
		{
			if (animationName == this._AnimationDefinitionNames[nameIdx])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Checks if there are any animations that are currently playing, will auto play the animation sequence 
	/// when there are no animations playing.
	/// </summary>
	/// <param name="animationName">name of the animation sequece that's being requested to change to</param>
	public virtual void PlayAnimationSequence(string animationName)
	{
		PlayAnimationSequence(animationName, false);
	}

	/// <summary>
	/// Used to play the animation sequence immediately REGARDLESS of whether an animation is playing.
	/// </summary>
	/// <param name="animationName">name of the animation sequece that's being requested to change to</param>
	public virtual void PlayAnimationSequence(string animationName, bool forcePlay)
	{
		for (int nameIdx = 0; nameIdx < this._AnimationDefinitionNames.Length; nameIdx++)
		{
			if (animationName == this._AnimationDefinitionNames[nameIdx])
			{
				PlayAnimationSequence(nameIdx, forcePlay);
				break;
			}
		}
	}
	
	/// <summary>
	/// Used to play the animation sequence immediately REGARDLESS of whether an animation is playing.
	/// </summary>
	/// <param name="animationName">name of the animation sequece that's being requested to change to</param>
	public void PlayAnimationSequence(string animationName, bool forcePlay, int atFrame)
	{
		for (int nameIdx = 0; nameIdx < this._AnimationDefinitionNames.Length; nameIdx++)
		{
			if (animationName == this._AnimationDefinitionNames[nameIdx])
			{
				PlayAnimationSequence(nameIdx, atFrame, forcePlay);
				break;
			}
		}
	}
	
	public virtual void PlayAnimationSequence(int sequenceIndex, int atFrame, bool forcePlay)
	{
		if (sequenceIndex < this._AnimationSequences.Length)
		{
			if (this._lastPlayedAnimatedSprite != null)
			{
				this._lastPlayedAnimatedSprite.Stop();
			}
			
			this._currentAnimationSequence = this._AnimationDefinitionNames[sequenceIndex];
			this._currentAnimationSequenceIndex = sequenceIndex;
			this._currentAnimationSequenceSubIndex = 0;
			
			PlayAnimation(this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence[this._currentAnimationSequenceSubIndex],
				this._AnimationSequencesClipID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
				atFrame,
				forcePlay);
		}
	}
	
	/// <summary>
	/// Used to play the animation sequence immediately REGARDLESS of whether an animation is playing.
	/// </summary>
	/// <param name="sequenceIndex">index to the animation sequence that's being requested to change to</param>
	public virtual void PlayAnimationSequence(int sequenceIndex, bool forcePlay)
	{
		if (sequenceIndex < this._AnimationSequences.Length)
		{
			if (this._lastPlayedAnimatedSprite != null)
			{
				this._lastPlayedAnimatedSprite.Stop();
			}
			
			this._currentAnimationSequence = this._AnimationDefinitionNames[sequenceIndex];
			this._currentAnimationSequenceIndex = sequenceIndex;
			this._currentAnimationSequenceSubIndex = 0;

			if(isUsingFrameIDs)
			{
				PlayAnimation(this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence[this._currentAnimationSequenceSubIndex],
				              this._AnimationSequencesClipID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
				              this._AnimationSequencesFrameID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
				              forcePlay);
			}
			else
			{				
				PlayAnimation(this._AnimationSequences[this._currentAnimationSequenceIndex]._Sequence[this._currentAnimationSequenceSubIndex],
				              this._AnimationSequencesClipID[this._currentAnimationSequenceIndex]._SequenceID[this._currentAnimationSequenceSubIndex],
				              forcePlay);
			}
		}
	}


	/// <summary>
	/// Used to play an animation
	/// </summary>
	/// <param name="animIndex">Index of tk2dAnimatedSprite to play</param>
	/// <param name="clipId">Animation frame index of the tk2dAnimatedSprite</param>
	/// <param name="forcePlay">Set to true to force an animatino that is currently playing the same animation frame index
	/// to play from the beginning</param>
	private void PlayAnimation(int animIndex, int clipId, bool forcePlay)
	{
		PlayAnimation(animIndex, clipId, 0, forcePlay);
	}

	/// <summary>
	/// Used to play an animation
	/// </summary>
	/// <param name="animIndex">Index of tk2dAnimatedSprite to play</param>
	/// <param name="clipId">Animation frame index of the tk2dAnimatedSprite</param>
	/// <param name="startFrame">Animation frame of the tk2dAnimatedSprite to play from</param>
	/// <param name="forcePlay">Set to true to force an animatino that is currently playing the same animation frame index
	/// to play from the beginning</param>
	private void PlayAnimation(int animIndex, int clipId, int startFrame, bool forcePlay)
	{
		if (this._animationManager != null)
		{
			if (this._animationManager.StopAllTaskFromOwnerExcept(this, this._AnimationNamesList[animIndex]))
			{

				if (GameObjectPre4Support.GetActivePre4(gameObject))
				{
					int[] objectArray = {animIndex, clipId, startFrame};
					StartCoroutine("PendingPlayAnimation", objectArray);
				}

				return;
			}
		}

		StopCoroutine("PendingPlayAnimation");

		if (this._SpriteAnimations[animIndex] == null)
		{
			string[] animationNameList = { this._AnimationNamesList[animIndex] };

			if (this._animationManager.isAnimationLoading(this, this._AnimationNamesList[animIndex]))
			{
				// the animation is being loaded
				if (GameObjectPre4Support.GetActivePre4(gameObject))
				{
					int[] objectArray = {animIndex, clipId, startFrame};
					StartCoroutine("PendingPlayAnimation", objectArray);
				}
				
				return;
			}

			this._animationManager.LoadAnimations(this, this.taskCompletionDelegate, animationNameList);

			if (GameObjectPre4Support.GetActivePre4(gameObject))
			{
				int[] objectArray = {animIndex, clipId, startFrame};
				StartCoroutine("PendingPlayAnimation", objectArray);
			}

            return;
		}

		if (this._lastPlayedAnimatedSprite != this._SpriteAnimations[animIndex])
		{
			//If this animation is different than the last one (note: PlayAnimations above will force a return from this method)
			//Stop the current animation and play the new one
			ReplaceAndPlay(animIndex, clipId, startFrame);
		}
		else
		{
			if (this._lastPlayedAnimatedSprite._clipId != clipId ||
				!this._lastPlayedAnimatedSprite.isPlaying() ||
				forcePlay == true)
			{
				//Same sprite as the last one: replay it when the clip differs, it has stopped, or play is forced
				this._lastPlayedAnimatedSprite.PlayFromFrame(clipId, startFrame);
				RemovePreviousAnims(animIndex, clipId);
			}
		}
	}

    /// <summary>
    /// This method will attempt to pause and resume the animation this container is 
    /// currently holding. The animation and this container will still retain state
    /// variables, such as animation tasks that are queued to play after the current animation completes. 
    /// 
    /// previous behavior was to unload dynamic assets while they were not in use and reload them when
    /// they are needed. While the problem in that process was not related to asynchronous assets
    /// loading from bundle, it has looked like a similar issue.
    /// </summary>
    /// <param name="pause">the state of the pause, can be used to toggle pause, 
    /// can also be used to force a pause or a resume</param>
	public virtual void Pause(bool pause)
	{
		_OnPause = pause;

		// we do not want to destroy the animation after pausing. There are many issues
		// caused because this container is not aware of lifetime of the contained animations
		if (this._lastPlayedAnimatedSprite != null)
		{
			if(pause)
			{
				this._lastPlayedAnimatedSprite.Pause();
			}
			else
			{
				this._lastPlayedAnimatedSprite.Resume();
			}
		}
	}
	
	/// <summary>
	/// Checks if any previously played animations are still existing in memory, and removes the old animations
	/// we haven't played in awhile to conserve memory.
	/// </summary>
	/// <param name="animIndex">the proper animation index of the tk2dAnimatedSprite to play</param>
	/// <param name="clipId">the animation frame to play in a tk2dAnimatedSprite</param>
	private void RemovePreviousAnims(int animIndex, int clipId)
	{
		bool animDelete = false;
		foreach (tk2dAnimatedSprite animation in this._SpriteAnimations)
		{
			if (animation != null && animation != this._SpriteAnimations[animIndex] && !this._KeepLoadedSpriteAnimations.Contains(animation))
			{			
				animation.Stop();
				animDelete = true;
			}
		}

		// now deactivate the previously played sprite's game object
		if(this._lastPlayedAnimatedSprite != null)
		{
			GameObjectPre4Support.SetActivePre4(this._lastPlayedAnimatedSprite.gameObject, false);
		}

		this._lastPlayedAnimatedSprite = this._SpriteAnimations[animIndex];

		GameObjectPre4Support.SetActivePre4(this._lastPlayedAnimatedSprite.gameObject, true);

		if (animDelete)
		{
			_animationManager.UnloadUnusedAnimations(this , null);
		}
	}

	/// <summary>
	/// Used to replace the last animation played with the one specified.
	/// Additionally kicks in checks to conserve memory from old animations no 
	/// longer being used. 
	/// </summary>
	/// <param name="animIndex">the proper animation index of the tk2dAnimatedSprite to play</param>
	/// <param name="clipId">the animation frame to play in a tk2dAnimatedSprite</param>
	/// <param name="startFrame">the animation frame of the tk2dAnimatedSprite to play from</param>
	protected virtual void ReplaceAndPlay(int animIndex, int clipId, int startFrame)
	{
		RemovePreviousAnims(animIndex, clipId);
		
		this._lastPlayedAnimatedSprite.PlayFromFrame(clipId, startFrame);

		if (this._OnPause)
		{
			this._lastPlayedAnimatedSprite.Pause();
		}
	}

	/// <summary>
	/// Until the animation is Loaded, hold execution until it is.
	/// </summary>
	/// <param name="args">arguments that are needed to resume the PlayAnimation, like the animIndex,
	/// clipID, and startFrame. They are specified in that order.</param>
	/// <returns></returns>
	protected virtual IEnumerator PendingPlayAnimation(int[] args)
	{
		while (this._SpriteAnimations[args[0]] == null)
		{
			yield return null;
		}

		ReplaceAndPlay(args[0], args[1], args[2]);
	}
}
