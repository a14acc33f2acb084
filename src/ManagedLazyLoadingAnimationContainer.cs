/*
 * Plays animations whose sprites load lazily and, when a manager is attached, lets that manager
 * decide when a loaded animation starts. PendingPlayAnimation waits until the sprite slot is
 * filled. Without a manager it plays at once. With one, it stores the index and clip, marks itself
 * loaded and reports ready, and the manager later calls PlayPendingAnimation. When a clip
 * completes, the container reports finished and restarts animation 0, clip 0.
 */
using UnityEngine;
using System.Collections;

public class ManagedLazyLoadingAnimationContainer : LazyLoadingAnimationContainer
{
	public enum ManagedAnimationState { idle, loading, loaded, playing, finished };

	public LazyLoadingAnimationContainerManager m_Manager;		
	
	private bool m_IsLoaded = false;
	
	/// <summary>
	/// -1 means nothing is pending; PlayPendingAnimation does nothing until both are set.
	/// </summary>
	private int m_NextClipID = -1;		
	private int m_NextAnimationIndex = -1;		

	private ManagedAnimationState m_State;		

	public ManagedAnimationState GetManagedAnimationState() { return m_State; }
	
	private string GetDataIndexString( int aDataIndex )
	{
		// Single digits get a leading zero: 7 becomes "07", while 12 stays "12".
		return ( aDataIndex < 10 ) ? "0" + aDataIndex : aDataIndex.ToString();
	}
	
	public void InitUniqueID()
	{
	}
	
	public override void PlayIdleAnimation()
	{
		this.InitUniqueID();
		
		PlayAnimation(0,0);		
	}
	
	protected override void SpriteCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{			
		// Cleared so IsLoaded reports false once the clip has ended.
		m_IsLoaded = false;
		
		m_State = ManagedAnimationState.finished;
		
		if( m_Manager != null ) m_Manager.LazyLoadingAnimationContainerFinished(this);
				
		// reset animation anyway...
		PlayUniqueAnimation(0,0);
	}	
	
	public void PlayUniqueAnimation(int animIndex, int clipId)
	{
		this.InitUniqueID();
		
		PlayAnimation(animIndex, clipId);
	}
	
	protected override void ReplaceAndPlay(int animIndex , int clipId)
	{
		bool aUnloadEnabled = false;
		
		// Unloading runs only when an earlier sprite was replaced, so the first play unloads
		// nothing.
		if( _lastPlayedAnimatedSprite != null ) 
		{ 
			GameObjectPre4Support.SetActivePre4(_lastPlayedAnimatedSprite.gameObject,false); 
			aUnloadEnabled = true;
		}
				
		_lastPlayedAnimatedSprite = _SpriteAnimations[animIndex];
		
		GameObjectPre4Support.SetActivePre4(_lastPlayedAnimatedSprite.gameObject,true);
				
		if( aUnloadEnabled ) _animationManager.UnloadUnusedAnimations(this, null);			
				
		_lastPlayedAnimatedSprite.Play(clipId);
	}
	
	protected override IEnumerator PendingPlayAnimation(int animIndex , int clipId)
	{
		m_State = ManagedAnimationState.loading;
		
		// Checks once per frame until the slot at animIndex is filled.
		while(_SpriteAnimations[animIndex] == null)
		{
			yield return null;
		}
				
		m_State = ManagedAnimationState.loaded;		
		
		if( m_Manager != null ) 
		{ 	
			m_NextClipID = clipId;
			
			m_NextAnimationIndex = animIndex;
			
			m_IsLoaded = true;
			
			m_Manager.LazyLoadingAnimationContainerReady(this);					
		}		
		else ReplaceAndPlay(animIndex,clipId);																										
	}
	
	public void PlayPendingAnimation()
	{
		if( m_NextClipID >= 0 && m_NextAnimationIndex >= 0 )
		{
			ReplaceAndPlay(m_NextAnimationIndex,m_NextClipID);
			
			m_State = ManagedAnimationState.playing;
		}		
	}
	
	public bool IsLoaded()
	{
		return m_IsLoaded;
	}
}
