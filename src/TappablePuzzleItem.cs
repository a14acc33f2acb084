/*
 * A tappable puzzle button that, when fired, pops up its Name text and then hides it again. The
 * text appears in a random colour with four black offset copies behind it as an outline. It moves
 * to world x=0, y=0 and grows by 1.5 times over _timeAnim, then fades out over another _timeAnim,
 * then is hidden. While this runs, every sibling TappablePuzzleItem under the same parent loses
 * its sparkles and its collider, and all of them get both back when the fade ends. _isRunnning
 * stops a second tap from starting the animation again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TappablePuzzleItem : UIButton
{
	protected override void Start()
	{
		base.Start();

		// Taken before any animation; ResetPositionAndScale returns the text to these values.
		_oldPosition = Name.transform.position;
		_oldScale = Name.transform.localScale;

		if(m_DisplayTappableSparkles)
		{
			m_TappableSparkles = TappableSparkles.CreateTappableSparkles(this.gameObject, m_TappableSparklesOffset, m_TappableSparklesScaleFactor);
			SetLayerRecursively(m_TappableSparkles.gameObject, 8);	//on met le fx sparkle sur layer 8 pour le faire apparaitre et disparaitre avec la gamePlay safe area
			EnableTappableSparkles(m_DisplayTappableSparkles);
		}

		// Outlining
		float offset = Name.GetComponent<TextMesh>().characterSize * 0.1f;
		// All four clones are made before any is parented, so each copies only Name and not the
		// outlines made before it.
		m_Outlines = new GameObject[4];
		for(int iter = 0; iter < 4; iter++)
		{
			m_Outlines[iter] = Instantiate(Name, Name.transform.position, Quaternion.identity) as GameObject;
		}
		for(int iter = 0; iter < 4; iter++)
		{
			m_Outlines[iter].transform.parent = Name.transform;
			m_Outlines[iter].transform.localScale = new Vector3(1,1,1);
		}
		// For example, a characterSize of 1 gives an offset of 0.1, so the copies sit 0.1 to the
		// left, right, below and above, and each is pushed 0.1 along local z.
		m_Outlines[0].transform.localPosition += new Vector3(-offset, 0, 0.1f);
		m_Outlines[1].transform.localPosition += new Vector3(offset, 0, 0.1f);
		m_Outlines[2].transform.localPosition += new Vector3(0, -offset, 0.1f);
		m_Outlines[3].transform.localPosition += new Vector3(0, offset, 0.1f);

		// Starts hidden, with its alpha, position and scale reset.
		DisplayText(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		StopAllCoroutines();
		m_TappableSparkles = null;
	}

	private void DisplayText(bool display)
	{
		if(Name != null)
		{
			if(!display)
			{
				ResetAlpha();
				ResetPositionAndScale();
			}
			else
			{
				foreach (GameObject go in m_Outlines) 
				{
					go.GetComponent<LocalizedText>().SetTextColor(Color.black);
				}

                // Set textMesh's color
                Name.GetComponent<LocalizedText>().SetTextColor(RandomColor());
			}

			// Hidden text is moved out to x=1000 rather than deactivated; shown text goes back to
			// its saved position.
			Name.transform.position = display ? _oldPosition : new Vector3(1000, 0, 0);
		}
	}

	public override void OnButtonFire()
	{
		// Only the sound, text and sibling lock are guarded; the sprite change and the state
		// change below happen on every fire.
		if(!_isRunnning)
		{
			if(m_TapSFX != null)
			{
				VOManager.Instance.PlayVOSFX(m_TapSFX);
			}
			DisplayText(true);
			
			// The search starts at the parent, so this item is locked together with its siblings.
			TappablePuzzleItem[] tappables = transform.parent.GetComponentsInChildren<TappablePuzzleItem>();
			foreach(TappablePuzzleItem tappable in tappables)
			{
				tappable.EnableTappableSparkles(false);
				tappable.collider.enabled = false;
			}
			
			StartCoroutine(MoveAndScaleTextCoroutine());
            if (m_ButtonFireSFXLocalized != null)
            {
                AudioManager.Instance.StopUISFX();
    			PlayLocalizedSound();
			}
		}

		// Change appearance
		SwitchAnimatedSprite(m_ButtonUpAnimationId);
		SwitchSprite(m_ButtonUpSpriteName);
		
		if (buttonCtrl != null)
		{
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonFire;
			// Set state
			m_State = BaseTouchableState.isDeactive;
			NotifyObservers(null);
		}
	}

	private void PlayLocalizedSound()
	{
        // Needs at least four clips, in the order English, Spanish, French, Portuguese; any other
        // language falls through to the first clip.
        if (m_ButtonFireSFXLocalized.Length < 4) return;
		switch(SaveManager.Instance.CurrentLanguageCode)
		{	
			//English
			default:
			case (SystemLanguage.English):
			case (SystemLanguage.Unknown):
                AudioManager.Instance.PlayUISFX(m_ButtonFireSFXLocalized[0], true);
			break;
			//Spanish
			case (SystemLanguage.Spanish):
                AudioManager.Instance.PlayUISFX(m_ButtonFireSFXLocalized[1], true);
			break;
			//French
			case (SystemLanguage.French):
                AudioManager.Instance.PlayUISFX(m_ButtonFireSFXLocalized[2], true);
			break;
			//Portuguese
			case (SystemLanguage.Portuguese):
                AudioManager.Instance.PlayUISFX(m_ButtonFireSFXLocalized[3], true);
			break;
        }
    }

    public bool SoundPlaying()
    {
        return AudioManager.Instance.IsUISFXPlaying();
    }

	public void EnableTappableSparkles(bool active)
	{
		if(m_DisplayTappableSparkles && (m_TappableSparkles != null))
		{
			m_TappableSparkles.EnableTappableSparkles(active, this.gameObject);
		}
	}

	#region Coroutine
	private bool _isRunnning;

	private IEnumerator MoveAndScaleTextCoroutine()
	{
		_isRunnning = true;
		float startTime = Time.time;
		float ratio = 0;
		
		// Set Position and Scale
		Vector3 oldPos = Name.transform.position;
		// Keeps the original z, so only x and y move toward the origin.
		Vector3 newPos = new Vector3(0, 0, oldPos.z);
		Vector3 oldScale = Name.transform.localScale;
		Vector3 newScale = oldScale * 1.5f;
		// Stops when the ratio reaches 1, or right away if the start already equals the target.
		while((ratio < 1.0f) && ((oldPos != newPos) || (oldScale != newScale)))
		{
			// Compute ratio
			ratio = RalvezaInterpolationAnimation.GetInterpolationRatio(startTime, startTime + _timeAnim, Time.time, RalvezaInterpolationAnimation.EaseInOutType.Linear);
			
			// Update Position
			Vector3 pos = RalvezaInterpolationAnimation.GetInterpolationVector3(oldPos, newPos, ratio);
			Vector3 scale = RalvezaInterpolationAnimation.GetInterpolationVector3(oldScale, newScale, ratio);
			Name.transform.position = pos;
			Name.transform.localScale = scale;
			
			yield return null;
		}
		
		// The fade starts only after the move has finished, so the whole sequence takes two times
		// _timeAnim.
		StartCoroutine(FadeOutTextCoroutine());
	}

	private IEnumerator FadeOutTextCoroutine()
	{
		float startTime = Time.time;
		float ratio = 0;
		
		// Set alpha
		float oldAlpha = Name.GetComponent<TextMesh>().renderer.material.color.a;
		float newAlpha = 0;
		
		while((ratio < 1.0f) && (oldAlpha != newAlpha))
		{
			// Compute ratio
			ratio = RalvezaInterpolationAnimation.GetInterpolationRatio(startTime, startTime + _timeAnim, Time.time, RalvezaInterpolationAnimation.EaseInOutType.Linear);

			// Update Alpha
			float alpha = RalvezaInterpolationAnimation.GetInterpolationFloat(oldAlpha, newAlpha, ratio);
			TextMesh nameTextMesh = Name.GetComponent<TextMesh>();
			if(nameTextMesh != null)
			{
				nameTextMesh.renderer.material.color = new Color(nameTextMesh.renderer.material.color.r, nameTextMesh.renderer.material.color.g, nameTextMesh.renderer.material.color.b, alpha);
			}
			// GetComponentsInChildren also returns Name's own TextMesh, so the outline copies fade
			// together with the main text.
			foreach (TextMesh child in Name.GetComponentsInChildren<TextMesh>()) 
			{
				child.renderer.material.color = new Color(child.renderer.material.color.r, child.renderer.material.color.g, child.renderer.material.color.b, alpha);
			}
			
			yield return null;
		}

		// Resets the text and hides it before the siblings are unlocked, so no sibling can be
		// tapped while this text is still showing.
		DisplayText(false);
		TappablePuzzleItem[] tappables = transform.parent.GetComponentsInChildren<TappablePuzzleItem>();
		foreach(TappablePuzzleItem tappable in tappables)
		{
			tappable.EnableTappableSparkles(true);
			tappable.collider.enabled = true;
		}

		_isRunnning = false;
	}
	#endregion

	#region LocalizedText Appearance
	private void ResetAlpha()
	{
		float alpha = 1.0f;
		Name.GetComponent<TextMesh>().renderer.material.color = new Color(Name.GetComponent<TextMesh>().renderer.material.color.r, Name.GetComponent<TextMesh>().renderer.material.color.g, Name.GetComponent<TextMesh>().renderer.material.color.b, alpha);
	}
	
	private void ResetPositionAndScale()
	{
		Name.transform.position = _oldPosition;
		Name.transform.localScale = _oldScale;
	}
	#endregion

	#region ImprovedTappableControl
	/// <summary>
	/// Walks every descendant depth-first, giving each one the same layer.
	/// </summary>
	private void SetLayerRecursively( GameObject obj, int newLayer )
	{
		if( null == obj )
		{
			return;
		}
		
		obj.layer = newLayer;
		
		foreach( Transform child in obj.transform )
		{
			if( null == child )
			{
				continue;
			}
			SetLayerRecursively( child.gameObject, newLayer );
		}
	}
	#endregion

	#region Private Variables
	public GameObject Name;
	private Vector3 _oldPosition;
	private Vector3 _oldScale;
	/// <summary>
	/// Used for both the move and the fade, in seconds.
	/// </summary>
	private float _timeAnim = 2.0f;
	#endregion

	#region Variables Tappable
	#region Sound
	public AudioClip m_TapSFX;
    public AudioClip[] m_ButtonFireSFXLocalized;
	#endregion
	#region TapableSparkle
	protected TappableSparkles m_TappableSparkles;
	public bool m_DisplayTappableSparkles = true;
	public Vector3 m_TappableSparklesOffset = Vector3.zero;
	public float m_TappableSparklesScaleFactor = 1.0f;
	#endregion
	#region Text Options
	private Color RALVEZA_BLUE = new Color(0,119f/255,192f/255);
	private Color RALVEZA_GREEN = new Color(0,138f/255,54f/255);
	private Color RALVEZA_YELLOW = new Color(1f,211f/255,0f);
	
	GameObject[] m_Outlines;
	#endregion
	#endregion

	public Color RandomColor()
	{
		Color c;

        // The integer Random.Range leaves out its upper bound, so 0, 1 and 2 each pick one of the
        // three colours.
        switch (Random.Range(0, 3))
        {
            case 0:
                c = RALVEZA_BLUE;
                break;
            case 1:
                c = RALVEZA_GREEN;
                break;
            default:
                c = RALVEZA_YELLOW;
                break;
        }

        return c;
	}
}
