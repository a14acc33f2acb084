using UnityEngine;

/// <summary>
/// This script defines a prefab containing an animation with the possibility for lazy loading.
/// The instantiation and destruction of the animation will be delegated to AnimationManager.
/// Note: Assign or add a new child object containing the tk2d2 animation to this prefab.
/// The prefab containing this component will be added to AnimationManager's animation dictionary.
/// </summary>
public class LazyLoadingAnimation : MonoBehaviour
{
	[HideInInspector]
	public tk2dAnimatedSprite m_Sprite;
	public LazyLoadingAnimationContainer _AnimationContainer;
	public bool m_ManuallyAddToAnimationManager;
	public AudioClip m_SFX;

	private string _originalParentName;

	/// <summary>
	/// The parent is required: without one, Awake throws on the first line.
	/// </summary>
	protected virtual void Awake()
	{
		// The parent GameObject, rather than the animated sprite itself,
		// should be checked against for duplicates that need to be destroyed.
		_originalParentName = gameObject.transform.parent.gameObject.name;
		m_Sprite = GetComponent<tk2dAnimatedSprite>();
		
		if (m_ManuallyAddToAnimationManager && _AnimationContainer != null)
		{
			GameObject go = GameObject.Find( "AnimationManager" );
			AnimationManager animMgr = go.GetComponent<AnimationManager>();
		
			animMgr.AddAnimationToDictionary( 
				_AnimationContainer, 
				gameObject.transform.parent.gameObject.name, 
				gameObject.transform.parent.gameObject);
		}
	}
	
	protected virtual void Start()
	{
		if (m_SFX != null)
		{
			AudioManager.Instance.PlaySFX(m_SFX);
		}
	}
	
	public void SetAnimationContainer(LazyLoadingAnimationContainer animationContainer)
	{
		if (animationContainer != null)
		{
			_AnimationContainer = animationContainer;
			if (m_Sprite == null)
			{
				m_Sprite = GetComponent<tk2dAnimatedSprite>();
			}
			
			// The sprite is registered before its parent is moved under the container, which keeps
			// PendingPlayAnimation waiting until now.
			_AnimationContainer.AddDynamicAnimation( m_Sprite, _originalParentName );
			gameObject.transform.parent.gameObject.transform.parent = _AnimationContainer.transform;
			gameObject.transform.parent.gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.parent.gameObject.transform.localScale = Vector3.one;

			// The clip starts hidden, and ReplaceAndPlay turns it on when it is chosen.
			GameObjectPre4Support.SetActivePre4(gameObject, false);
		}
	}

	protected virtual void OnDestroy()
	{
		if (_AnimationContainer != null)
		{
			_AnimationContainer.RemoveDynamicAnimation( _originalParentName );
			_AnimationContainer = null;
		}
		m_Sprite = null;
	}
}
