using UnityEngine;

/// <summary>
/// Represents an animation belonging to a tk2dAnimatedSprite, that's an apart
/// of an Animation Container, which has defined animation sequences to play. 
/// The animation container will typically hold this component.
///
/// This class is used as a middle-man-class between the tk2dAnimatedSprite and its
/// AnimationContainer. This allows for the tk2dAnimatedSprite to be created dynamically
/// and attached to the game scene in-place of the prefabs specified in a container.
/// </summary>
public class AnimationContent : MonoBehaviour
{	
	/// <summary>
	/// the referenced sprite of this component owner, the tk2dAnimatedSprite that the animation container shall
	/// use to animate.
	/// </summary>
	[HideInInspector] public tk2dAnimatedSprite m_Sprite;

	/// <summary>
	/// The animation container that this animation belongs to
	/// </summary>
	public AnimationContainer _AnimationContainer;

	/// <summary>
	/// Since some areas in the code may swap View grid code may change the name 
	/// of the object, we use keep track of the originalName to ensure we can always
	/// find this object in its container
	/// </summary>
	private string _originalParentName;
	
	protected virtual void Awake()
	{
		// The parent's name is captured before Start moves the parent under the container, because
		// that name is the key AddDynamicAnimation matches against _AnimationNamesList.
		this._originalParentName = gameObject.transform.parent.gameObject.name;
		// Get the tk2dAnimatedSprite
		this.m_Sprite = GetComponent<tk2dAnimatedSprite>();
		if (this._AnimationContainer != null)
		{
			GameObject managerObject = GameObject.Find("AnimationManager");
			AnimationManager manager = managerObject.GetComponent<AnimationManager>();
			// Registers the parent object under its name with the manager; this runs only when a
			// container was assigned in the editor.
			manager.AddAnimationToDictionary(this._AnimationContainer, gameObject.transform.parent.gameObject.name, gameObject.transform.parent.gameObject);
		}
	}

	protected virtual void Start()
	{
		// Done in Start rather than Awake so the container's own Awake has already sized
		// _SpriteAnimations before this sprite is slotted in.
		SetAnimationContainer(this._AnimationContainer, true);
	}

	public void SetAnimationContainer(AnimationContainer animationContainer, bool setVisible)
	{	
		if (animationContainer != null)
		{
			this._AnimationContainer = animationContainer;

			if (this.m_Sprite == null)
			{
				this.m_Sprite = GetComponent<tk2dAnimatedSprite>();
			}

			// If the parent name matches no entry in _AnimationNamesList, the sprite is hooked to
			// the callbacks but never stored in a slot.
			this._AnimationContainer.AddDynamicAnimation( this.m_Sprite, this._originalParentName );
			
			// Attach the tk2dSprite to its container
			gameObject.transform.parent.gameObject.transform.parent = this._AnimationContainer.transform;
			
			// Zero out the transforms because this is now a child of the transform of its animation container
			gameObject.transform.parent.gameObject.transform.localPosition = Vector3.zero;
			// Resets the parent so it sits at the container's origin at unit scale.
			gameObject.transform.parent.gameObject.transform.localScale = Vector3.one;

			GameObjectPre4Support.SetActivePre4(gameObject, setVisible);
		}
	}

	protected virtual void OnDestroy()
	{
		if (this._AnimationContainer != null)
		{
			// Uses the saved name, since the parent object's current name may have been changed
			// since Awake.
			this._AnimationContainer.RemoveDynamicAnimation(  this._originalParentName );
			this._AnimationContainer = null;
		}

		this.m_Sprite = null;
	}
}
